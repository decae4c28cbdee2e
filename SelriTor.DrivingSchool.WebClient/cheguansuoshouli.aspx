<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.cheguansuoshouli" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>送车管所受理</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <h3><asp:Label ID="ltlTopTips" runat="server" /></h3>
    <asp:DataGrid ID="dgStudents" runat="server" AutoGenerateColumns="False" DataKeyField="studentid" CssClass="tablelist" Width="100%"
        OnItemCommand="dgStudents_ItemCommand" OnItemCreated="dgStudents_ItemCreated">
        <HeaderStyle CssClass="tablehead" />
        <Columns>
            <asp:TemplateColumn>
                <ItemTemplate><asp:CheckBox ID="chkIsSelect" runat="server" /></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="studentno" HeaderText="学号" />
            <asp:TemplateColumn HeaderText="姓名">
                <ItemTemplate><a href="studentdetail.aspx?studentid=<%# Eval("studentid") %>"><%# Server.HtmlEncode(Convert.ToString(Eval("studentname"))) %></a></ItemTemplate>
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
        </Columns>
    </asp:DataGrid>
    <p>
        <asp:CheckBox ID="chkSelectAll" runat="server" Text="全选" />
        <asp:Button ID="btnBatchPost" runat="server" Text="批量送车管所受理" CssClass="button" OnClick="btnBatchPost_Click" />
        <asp:Button ID="btnBatchCancelPost" runat="server" Text="批量取消送车管所" CssClass="button" OnClick="btnBatchCancelPost_Click" />
    </p>
    </form>
</body>
</html>
