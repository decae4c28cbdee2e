<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.main" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD HTML 4.01 Frameset//EN" "http://www.w3.org/TR/html4/frameset.dtd">
<html>
<head>
    <meta charset="utf-8" />
    <title>SelriTor 驾校管理系统</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
</head>
<frameset rows="60,*" frameborder="0" border="0" framespacing="0">
    <frame src="MainTopFrame.aspx" name="topFrame" scrolling="no" noresize="noresize" />
    <frameset cols="190,*" frameborder="1" border="1">
        <frame src="MainLeftMenu.aspx" name="left" scrolling="auto" />
        <frame src="SysInfo.aspx" name="main" scrolling="auto" />
    </frameset>
    <noframes>
        <body><p>您的浏览器不支持框架，请使用支持框架的浏览器访问本系统。</p></body>
    </noframes>
</frameset>
</html>
