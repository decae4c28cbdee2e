<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.examscore2" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>科目二成绩录入</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
    <script type="text/javascript" src="My97DatePicker/WdatePicker.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <h3>科目二成绩录入</h3>
    <table>
        <tr>
            <td>姓名 <asp:TextBox ID="txtKw" runat="server" CssClass="input" /></td>
            <td>考试日期 <asp:TextBox ID="txtStartDate" runat="server" CssClass="input" /> 至 <asp:TextBox ID="txtEndDate" runat="server" CssClass="input" /></td>
            <td><asp:Button ID="btnSearch" runat="server" Text="查询" CssClass="button" OnClick="btnSearch_Click" /></td>
        </tr>
    </table>
    <asp:DataGrid ID="dgStudents" runat="server" AutoGenerateColumns="False" DataKeyField="studentid" CssClass="tablelist" Width="100%"
        OnItemCommand="dgStudents_ItemCommand" OnItemCreated="dgStudents_ItemCreated">
        <HeaderStyle CssClass="tablehead" />
        <Columns>
            <asp:TemplateColumn>
                <ItemTemplate><asp:CheckBox ID="chkIsSelect" runat="server" /></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn HeaderText="姓名">
                <ItemTemplate><a href="studentdetail.aspx?studentid=<%# Eval("studentid") %>"><%# Server.HtmlEncode(Convert.ToString(Eval("studentname"))) %></a></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn HeaderText="考试日期">
                <ItemTemplate><%# SelriTor.DrivingSchool.Core.Utils.TimestampToDate((int)Eval("km2date")).ToString("yyyy-MM-dd") %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="km2times" HeaderText="考试次数" />
            <asp:TemplateColumn HeaderText="成绩">
                <ItemTemplate><%# ScoreStatus((int)Eval("km2score")) %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnPass" runat="server" CommandArgument="pass" Text="及格" />
                    <asp:LinkButton ID="lbtnNotPass" runat="server" CommandArgument="notpass" Text="不及格" />
                    <asp:LinkButton ID="lbtnCancel" runat="server" CommandArgument="cancel" Text="取消预约" />
                </ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <webdiyer:AspNetPager ID="pager" runat="server" OnPageChanged="pager_PageChanged" />
    <p>
        <asp:CheckBox ID="chkSelectAll" runat="server" Text="全选" />
        <asp:Button ID="btnBatchPass" runat="server" Text="批量及格" CssClass="button" OnClick="btnBatchPass_Click" />
        <asp:Button ID="btnBatchNotPass" runat="server" Text="批量不及格" CssClass="button" OnClick="btnBatchNotPass_Click" />
    </p>
    </form>
</body>
</html>
