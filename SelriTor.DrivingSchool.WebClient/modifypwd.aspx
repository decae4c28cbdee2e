<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.modifypwd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改密码</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <table class="tablelist" width="420" cellpadding="6" cellspacing="0">
            <tr class="tablehead"><td colspan="2">修改密码</td></tr>
            <tr>
                <td align="right" width="110">登录帐号：</td>
                <td><asp:Label ID="lblMembername" runat="server" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtMemberpwd">新密码：</label></td>
                <td><asp:TextBox ID="txtMemberpwd" runat="server" TextMode="Password" CssClass="input" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtMemberpwd2">确认新密码：</label></td>
                <td><asp:TextBox ID="txtMemberpwd2" runat="server" TextMode="Password" CssClass="input" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="btnSave" runat="server" Text="保存" CssClass="button" OnClick="btnSave_Click" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
