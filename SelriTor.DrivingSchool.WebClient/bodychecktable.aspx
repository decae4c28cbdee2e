<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.bodychecktable" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学员名单</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <h3><asp:Label ID="lblTopTips" runat="server" /></h3>
    <asp:DataGrid ID="dgStudents" runat="server" AutoGenerateColumns="False" DataKeyField="studentid" CssClass="tablelist" Width="100%"
        OnItemCommand="dgStudents_ItemCommand" OnItemCreated="dgStudents_ItemCreated">
        <HeaderStyle CssClass="tablehead" />
        <Columns>
            <asp:BoundColumn DataField="studentno" HeaderText="学号" />
            <asp:TemplateColumn HeaderText="姓名">
                <ItemTemplate><%# Server.HtmlEncode(Convert.ToString(Eval("studentname"))) %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="studentpin" HeaderText="身份证" />
            <asp:BoundColumn DataField="cityarea" HeaderText="地区" />
            <asp:TemplateColumn HeaderText="分校">
                <ItemTemplate><%# GetSchoolName(Eval("schoolid")) %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="cartype" HeaderText="车型" />
            <asp:TemplateColumn HeaderText="报名日期">
                <ItemTemplate><%# Eval("signupdate", "{0:yyyy-MM-dd}") %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="phone" HeaderText="电话" />
        </Columns>
    </asp:DataGrid>
    </form>
</body>
</html>
