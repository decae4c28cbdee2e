<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.MainTopFrame" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>SelriTor 驾校管理系统</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body class="topframe">
    <table width="100%" cellpadding="4" cellspacing="0">
        <tr>
            <td class="title">SelriTor 驾校管理系统</td>
            <td align="right">
                当前用户：<b><%= Server.HtmlEncode(CurrentLoginMember != null ? CurrentLoginMember.Membername : "") %></b>
                &nbsp;|&nbsp; 界面风格：
                <a href="Changeskin.aspx?Style=default" target="_top">默认风格</a>
                <a href="Changeskin.aspx?Style=blue" target="_top">蓝色风格</a>
                &nbsp;|&nbsp; <a href="modifypwd.aspx" target="main">修改密码</a>
                &nbsp;|&nbsp; <a href="dslogout.aspx" target="_top">退出</a>
            </td>
        </tr>
    </table>
</body>
</html>
