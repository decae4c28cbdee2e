<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.financestat" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>财务统计</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
    <script type="text/javascript" src="My97DatePicker/WdatePicker.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <h3>财务统计</h3>
    <table>
        <tr>
            <td>日期 <asp:TextBox ID="txtStartDate" runat="server" CssClass="input" /> 至 <asp:TextBox ID="txtEndDate" runat="server" CssClass="input" /></td>
            <td>分校 <asp:DropDownList ID="ddlschool" runat="server" DataTextField="schoolname" DataValueField="schoolid" /></td>
            <td><asp:Button ID="btnSearch" runat="server" Text="统计" CssClass="button" OnClick="btnSearch_Click" /></td>
        </tr>
    </table>
    <% if (IsPostBack) { %>
    <table class="tablelist">
        <tr class="tablehead"><td>项目</td><td>已收</td><td>已付</td></tr>
        <tr><td>学费</td><td><%= StatInfo.xfyishou %></td><td><%= StatInfo.xfyifu %></td></tr>
        <tr><td>科目一</td><td><%= StatInfo.km1yishou %></td><td><%= StatInfo.km1yifu %></td></tr>
        <tr><td>科目二</td><td><%= StatInfo.km2yishou %></td><td><%= StatInfo.km2yifu %></td></tr>
        <tr><td>科目三</td><td><%= StatInfo.km3yishou %></td><td><%= StatInfo.km3yifu %></td></tr>
        <tr><td>科目四</td><td><%= StatInfo.km4yishou %></td><td><%= StatInfo.km4yifu %></td></tr>
    </table>
    <% } %>
    </form>
</body>
</html>
