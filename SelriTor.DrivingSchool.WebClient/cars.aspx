<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.cars" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>教练车管理</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
    <script type="text/javascript" src="My97DatePicker/WdatePicker.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <table class="tablelist" width="100%" cellpadding="6" cellspacing="0">
            <tr class="tablehead"><td colspan="4">添加教练车</td></tr>
            <tr>
                <td align="right"><label for="txtcarno">车牌号：</label></td>
                <td><asp:TextBox ID="txtcarno" runat="server" CssClass="input" /></td>
                <td align="right"><label for="txtyearcheckenddate">年检到期（yyyy-MM-dd）：</label></td>
                <td><asp:TextBox ID="txtyearcheckenddate" runat="server" CssClass="input" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtmanager">负责人：</label></td>
                <td><asp:TextBox ID="txtmanager" runat="server" CssClass="input" /></td>
                <td align="right"><label for="txtmanagerpin">身份证：</label></td>
                <td><asp:TextBox ID="txtmanagerpin" runat="server" CssClass="input" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtmanagerphone">电话：</label></td>
                <td><asp:TextBox ID="txtmanagerphone" runat="server" CssClass="input" /></td>
                <td align="right"><label for="txtmanageraddress">地址：</label></td>
                <td><asp:TextBox ID="txtmanageraddress" runat="server" CssClass="input" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtremark">备注：</label></td>
                <td colspan="3"><asp:TextBox ID="txtremark" runat="server" CssClass="input" Width="400" />
                    &nbsp; <asp:Button ID="btnAdd" runat="server" Text="添加" CssClass="button" OnClick="btnAdd_Click" /></td>
            </tr>
        </table>
        <br />
        <asp:DataGrid ID="dgCars" runat="server" AutoGenerateColumns="False" DataKeyField="carid"
            CssClass="tablelist" Width="100%" CellPadding="4"
            OnItemCommand="dgCars_ItemCommand" OnItemCreated="dgCars_ItemCreated"
            OnEditCommand="dgCars_EditCommand" OnUpdateCommand="dgCars_UpdateCommand" OnCancelCommand="dgCars_CancelCommand">
            <HeaderStyle CssClass="tablehead" />
            <Columns>
                <asp:TemplateColumn HeaderText="车牌号">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("carno"))) %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtcarno" runat="server" Width="80" Text='<%# Eval("carno") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="年检到期">
                    <ItemTemplate><%# Eval("yearcheckenddate", "{0:yyyy-MM-dd}") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtyearcheckenddate" runat="server" Width="90" Text='<%# Eval("yearcheckenddate", "{0:yyyy-MM-dd}") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="负责人">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("manager"))) %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtmanager" runat="server" Width="70" Text='<%# Eval("manager") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="身份证">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("managerpin"))) %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtmanagerpin" runat="server" Width="140" Text='<%# Eval("managerpin") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="电话">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("managerphone"))) %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtmanagerphone" runat="server" Width="100" Text='<%# Eval("managerphone") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="地址">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("manageraddress"))) %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtmanageraddress" runat="server" Width="140" Text='<%# Eval("manageraddress") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="备注">
                    <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("remark"))) %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="txtremark" runat="server" Width="120" Text='<%# Eval("remark") %>' /></EditItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="编辑">
                    <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="编辑" /></ItemTemplate>
                    <EditItemTemplate><asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Update" Text="更新" /> <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="Cancel" Text="取消" /></EditItemTemplate>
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
