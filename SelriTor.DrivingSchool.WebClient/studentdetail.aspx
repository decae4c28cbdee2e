<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.studentdetail" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学员详细信息</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <table class="tablelist">
        <tr class="tablehead"><td colspan="4">学员信息</td></tr>
        <tr><td>学号</td><td><asp:Label ID="lblstudentno" runat="server" /></td><td>报名日期</td><td><asp:Label ID="lblsignupdate" runat="server" /></td></tr>
        <tr><td>姓名</td><td><asp:Label ID="lblstudentname" runat="server" /></td><td>地区</td><td><asp:Label ID="lblcityarea" runat="server" /></td></tr>
        <tr><td>分校</td><td><asp:Label ID="lblschool" runat="server" /></td><td>车型</td><td><asp:Label ID="lblcartype" runat="server" /></td></tr>
        <tr><td>身份证</td><td><asp:Label ID="lblstudentpin" runat="server" /></td><td>电话</td><td><asp:Label ID="lblphone" runat="server" /></td></tr>
        <tr><td>地址</td><td><asp:Label ID="lbladdress" runat="server" /></td><td>摩托车驾驶证到期</td><td><asp:Label ID="lblmotoenddate" runat="server" /></td></tr>
        <tr><td>车管所受理</td><td><asp:Label ID="lblPostToCheguan" runat="server" /></td><td>备注</td><td><asp:Label ID="lblremark" runat="server" /></td></tr>
        <tr class="tablehead"><td colspan="4">考试信息</td></tr>
        <tr><td>科目一考试日期</td><td><asp:Label ID="lblexamkm1" runat="server" /></td><td>科目一成绩</td><td><asp:Label ID="lblscorekm1" runat="server" /></td></tr>
        <tr><td>科目二考试日期</td><td><asp:Label ID="lblexamkm2" runat="server" /></td><td>科目二成绩</td><td><asp:Label ID="lblscorekm2" runat="server" /></td></tr>
        <tr><td>科目三考试日期</td><td><asp:Label ID="lblexamkm3" runat="server" /></td><td>科目三成绩</td><td><asp:Label ID="lblscorekm3" runat="server" /></td></tr>
        <tr><td>科目四考试日期</td><td><asp:Label ID="lblexamkm4" runat="server" /></td><td>科目四成绩</td><td><asp:Label ID="lblscorekm4" runat="server" /></td></tr>
        <tr class="tablehead"><td colspan="4">财务信息</td></tr>
        <tr><td>学费应收</td><td><asp:Label ID="lblxftotal" runat="server" /></td><td>学费欠款</td><td><asp:Label ID="lblxfdebt" runat="server" /></td></tr>
        <tr><td>科目一应收</td><td><asp:Label ID="lblkm1total" runat="server" /></td><td>科目一欠款</td><td><asp:Label ID="lblkm1debt" runat="server" /></td></tr>
        <tr><td>科目二应收</td><td><asp:Label ID="lblkm2total" runat="server" /></td><td>科目二欠款</td><td><asp:Label ID="lblkm2debt" runat="server" /></td></tr>
        <tr><td>科目三应收</td><td><asp:Label ID="lblkm3total" runat="server" /></td><td>科目三欠款</td><td><asp:Label ID="lblkm3debt" runat="server" /></td></tr>
        <tr><td>科目四应收</td><td><asp:Label ID="lblkm4total" runat="server" /></td><td>科目四欠款</td><td><asp:Label ID="lblkm4debt" runat="server" /></td></tr>
        <tr><td colspan="4">
            <a href="studentedit.aspx?action=edit&amp;studentid=<%= Server.UrlEncode(Request.QueryString["studentid"]) %>">修改</a>
            <a href="javascript:history.back();">返回</a>
        </td></tr>
    </table>
    </form>
</body>
</html>
