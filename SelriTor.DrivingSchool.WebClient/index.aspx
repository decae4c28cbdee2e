<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.index" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>SelriTor 驾校管理系统</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>正在进入系统……<a href="main.aspx">如果没有自动跳转，请点击这里</a></p>
    </form>
</body>
</html>
