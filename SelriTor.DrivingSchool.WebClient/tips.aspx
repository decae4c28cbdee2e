<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.tips" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>系统提示</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <div class="tips">
            <b>系统提示：</b><br /><br />
            <asp:Literal ID="ltlTips" runat="server" Mode="Encode" /><br /><br />
            <a href="javascript:history.back()">返回</a>
        </div>
    </form>
</body>
</html>
