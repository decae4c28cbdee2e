<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.dslogin" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>登录 - SelriTor 驾校管理系统</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript">if (top != self) top.location = self.location;</script>
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <br /><br />
        <table class="tablelist" align="center" width="360" cellpadding="6" cellspacing="0">
            <tr class="tablehead"><td colspan="2" align="center">SelriTor 驾校管理系统 - 管理员登录</td></tr>
            <tr>
                <td align="right" width="90"><label for="txtMembername">登录帐号：</label></td>
                <td><asp:TextBox ID="txtMembername" runat="server" CssClass="input" MaxLength="50" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtMemberpwd">登录密码：</label></td>
                <td><asp:TextBox ID="txtMemberpwd" runat="server" TextMode="Password" CssClass="input" MaxLength="50" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="btnLogin" runat="server" Text="登 录" CssClass="button" OnClick="btnLogin_Click" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
