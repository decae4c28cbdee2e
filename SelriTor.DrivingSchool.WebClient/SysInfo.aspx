<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.SysInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>系统信息</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <table class="tablelist" width="100%" cellpadding="6" cellspacing="0">
            <tr class="tablehead"><td colspan="2">系统信息<asp:Literal ID="ltlRealname" runat="server" /></td></tr>
            <tr><td colspan="2"><asp:Literal ID="ltlUserClass" runat="server" /></td></tr>
        </table>
        <asp:Panel ID="panelSystemInfo" runat="server">
            <br />
            <table class="tablelist" width="100%" cellpadding="6" cellspacing="0">
                <tr class="tablehead"><td colspan="2">到期提醒<asp:Literal ID="Literal3" runat="server" /></td></tr>
                <tr>
                    <td width="260">一个月内摩托车驾驶证到期的学员：</td>
                    <td><asp:Label ID="lblMotoStudents" runat="server" /></td>
                </tr>
                <tr>
                    <td>一个月内年检到期的教练车：</td>
                    <td><asp:Label ID="lblCars" runat="server" /></td>
                </tr>
            </table>
        </asp:Panel>
    </form>
</body>
</html>
