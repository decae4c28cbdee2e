<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.members" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理员列表</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <p><b>管理员列表</b> &nbsp; <a href="memberedit.aspx?action=add">添加管理员</a></p>
        <asp:DataGrid ID="dgMembers" runat="server" AutoGenerateColumns="False" DataKeyField="Membername"
            CssClass="tablelist" Width="100%" CellPadding="4"
            OnItemCommand="dgMembers_ItemCommand" OnItemCreated="dgMembers_ItemCreated">
            <HeaderStyle CssClass="tablehead" />
            <Columns>
                <asp:TemplateColumn HeaderText="帐号">
                    <ItemTemplate>
                        <a href='memberedit.aspx?action=edit&amp;membername=<%# Server.UrlEncode((string)Eval("Membername")) %>'><%# Server.HtmlEncode((string)Eval("Membername")) %></a>
                    </ItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="职务">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("JobName"))) %></ItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="状态">
                    <ItemTemplate><%# (bool)Eval("IsFobiden") ? "禁用" : "正常" %></ItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="删除">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandArgument="DeleteData" Text="删除" />
                    </ItemTemplate>
                </asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
    </form>
</body>
</html>
