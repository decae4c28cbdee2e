<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.schools" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>分校管理</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <table class="tablelist" width="100%" cellpadding="6" cellspacing="0">
            <tr class="tablehead"><td>添加分校</td></tr>
            <tr>
                <td>
                    <label for="txtschoolname">分校名称：</label><asp:TextBox ID="txtschoolname" runat="server" CssClass="input" />
                    &nbsp; <label for="txtschoolmanager">负责人：</label><asp:TextBox ID="txtschoolmanager" runat="server" CssClass="input" />
                    &nbsp; <asp:Button ID="btnAdd" runat="server" Text="添加" CssClass="button" OnClick="btnAdd_Click" />
                </td>
            </tr>
        </table>
        <br />
        <asp:DataGrid ID="dgSchools" runat="server" AutoGenerateColumns="False" DataKeyField="schoolid"
            CssClass="tablelist" Width="100%" CellPadding="4"
            OnItemCommand="dgSchools_ItemCommand" OnItemCreated="dgSchools_ItemCreated"
            OnEditCommand="dgSchools_EditCommand" OnUpdateCommand="dgSchools_UpdateCommand" OnCancelCommand="dgSchools_CancelCommand">
            <HeaderStyle CssClass="tablehead" />
            <Columns>
                <asp:TemplateColumn HeaderText="分校名称">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("schoolname"))) %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="txtschoolname" runat="server" CssClass="input" Text='<%# Eval("schoolname") %>' />
                    </EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="负责人">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("schoolmanager"))) %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="txtschoolmanager" runat="server" CssClass="input" Text='<%# Eval("schoolmanager") %>' />
                    </EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="编辑">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="编辑" /></ItemTemplate>
                    <EditItemTemplate><asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Update" Text="更新" /> <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="Cancel" Text="取消" /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="删除">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandArgument="DeleteData" Text="删除" />
                    </ItemTemplate>
                    <EditItemTemplate>
                        <asp:LinkButton ID="lbtnDelete" runat="server" CommandArgument="DeleteData" Text="删除" />
                    </EditItemTemplate>
                </asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
    </form>
</body>
</html>
