<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.dslogout" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>退出系统</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <div class="tips">
            您已安全退出系统。<br /><br />
            <a href="dslogin.aspx" target="_top">重新登录</a>
        </div>
    </form>
    <script type="text/javascript">
        setTimeout(function () { top.location.href = 'dslogin.aspx'; }, 1500);
    </script>
</body>
</html>
