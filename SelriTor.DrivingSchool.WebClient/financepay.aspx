<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.financepay" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>收款与付款</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <h3>收款</h3>
    <p><asp:Label ID="lblStudentPayTips" runat="server" CssClass="tips" /></p>
    <table>
        <tr>
            <td>应收金额 <asp:TextBox ID="txtYingshou" runat="server" CssClass="input" /></td>
            <td>本次收款 <asp:TextBox ID="txtYiShou" runat="server" CssClass="input" /></td>
            <td><asp:Button ID="btnGet" runat="server" Text="收款" CssClass="button" OnClick="btnGet_Click" /></td>
        </tr>
    </table>
    <asp:DataGrid ID="dgFinancePayLists" runat="server" AutoGenerateColumns="False" DataKeyField="paylistid" CssClass="tablelist" Width="100%"
        OnItemCommand="dgFinancePayLists_ItemCommand" OnItemCreated="dgFinancePayLists_ItemCreated">
        <HeaderStyle CssClass="tablehead" />
        <Columns>
            <asp:BoundColumn DataField="payment" HeaderText="金额" />
            <asp:TemplateColumn HeaderText="日期">
                <ItemTemplate><%# Eval("paydate", "{0:yyyy-MM-dd HH:mm}") %></ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>

    <h3>付款</h3>
    <p><asp:Label ID="ltlYingfutips" runat="server" CssClass="tips" /></p>
    <table>
        <tr>
            <td>应付金额 <asp:TextBox ID="txtYingfu" runat="server" CssClass="input" /></td>
            <td>本次付款 <asp:TextBox ID="txtYifu" runat="server" CssClass="input" /></td>
            <td><asp:Button ID="btnPay" runat="server" Text="付款" CssClass="button" OnClick="btnPay_Click" /></td>
        </tr>
    </table>
    <asp:DataGrid ID="dgStudentYingfu" runat="server" AutoGenerateColumns="False" DataKeyField="paylistid" CssClass="tablelist" Width="100%"
        OnItemCommand="dgStudentYingfu_ItemCommand" OnItemCreated="dgStudentYingfu_ItemCreated">
        <HeaderStyle CssClass="tablehead" />
        <Columns>
            <asp:BoundColumn DataField="payment" HeaderText="金额" />
            <asp:TemplateColumn HeaderText="日期">
                <ItemTemplate><%# Eval("paydate", "{0:yyyy-MM-dd HH:mm}") %></ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    </form>
</body>
</html>
