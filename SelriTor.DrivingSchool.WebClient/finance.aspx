<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.finance" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>财务收款</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
    <script type="text/javascript" src="My97DatePicker/WdatePicker.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <h3><asp:Literal ID="ltlKMTitle" runat="server" /></h3>
    <table>
        <tr>
            <td>关键字 <asp:TextBox ID="txtKw" runat="server" CssClass="input" /></td>
            <td>报名日期 <asp:TextBox ID="txtStartDate" runat="server" CssClass="input" /> 至 <asp:TextBox ID="txtEndDate" runat="server" CssClass="input" /></td>
            <td>分校 <asp:DropDownList ID="ddlschool" runat="server" DataTextField="schoolname" DataValueField="schoolid" /></td>
            <td>地区 <asp:DropDownList ID="ddlcityarea" runat="server">
                <asp:ListItem Value="">全部</asp:ListItem>
                <asp:ListItem>本地</asp:ListItem>
                <asp:ListItem>外地</asp:ListItem>
                <asp:ListItem>本增</asp:ListItem>
                <asp:ListItem>外增</asp:ListItem>
            </asp:DropDownList></td>
            <td><asp:Button ID="btnSearch" runat="server" Text="查询" CssClass="button" OnClick="btnSearch_Click" /></td>
        </tr>
    </table>
    <asp:DataGrid ID="dgStudents" runat="server" AutoGenerateColumns="False" DataKeyField="studentid" CssClass="tablelist" Width="100%"
        OnItemCommand="dgStudents_ItemCommand" OnItemCreated="dgStudents_ItemCreated">
        <HeaderStyle CssClass="tablehead" />
        <Columns>
            <asp:BoundColumn DataField="studentno" HeaderText="学号" />
            <asp:TemplateColumn HeaderText="姓名">
                <ItemTemplate><a href="studentdetail.aspx?studentid=<%# Eval("studentid") %>"><%# Server.HtmlEncode(Convert.ToString(Eval("studentname"))) %></a></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn HeaderText="分校">
                <ItemTemplate><%# GetSchoolName(Eval("schoolid")) %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="cityarea" HeaderText="地区" />
            <asp:TemplateColumn HeaderText="报名日期">
                <ItemTemplate><%# Eval("signupdate", "{0:yyyy-MM-dd}") %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn HeaderText="收付款">
                <ItemTemplate><asp:HyperLink ID="lnkPay" runat="server" /></ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <webdiyer:AspNetPager ID="pager" runat="server" OnPageChanged="pager_PageChanged" />
    </form>
</body>
</html>
