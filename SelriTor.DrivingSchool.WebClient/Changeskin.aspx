<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.Changeskin" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>更换界面风格</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="tips">正在更换界面风格……</div>
    </form>
</body>
</html>
