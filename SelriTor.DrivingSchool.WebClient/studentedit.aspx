<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.studentedit" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学员信息录入</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
    <script type="text/javascript" src="My97DatePicker/WdatePicker.js"></script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
    <table class="tablelist">
        <tr class="tablehead"><td colspan="4">学员信息</td></tr>
        <tr>
            <td>学号</td><td><asp:TextBox ID="txtstudentno" runat="server" CssClass="input" /></td>
            <td>报名日期</td><td><asp:TextBox ID="txtsignupdate" runat="server" CssClass="input" /></td>
        </tr>
        <tr>
            <td>姓名</td><td><asp:TextBox ID="txtstudentname" runat="server" CssClass="input" /></td>
            <td>地区</td>
            <td><asp:DropDownList ID="ddlcityarea" runat="server">
                <asp:ListItem>本地</asp:ListItem>
                <asp:ListItem>外地</asp:ListItem>
                <asp:ListItem>本增</asp:ListItem>
                <asp:ListItem>外增</asp:ListItem>
            </asp:DropDownList></td>
        </tr>
        <tr>
            <td>分校</td><td><asp:DropDownList ID="ddlschool" runat="server" DataTextField="schoolname" DataValueField="schoolid" /></td>
            <td>车型</td>
            <td><asp:DropDownList ID="ddlcartype" runat="server">
                <asp:ListItem>A1</asp:ListItem><asp:ListItem>A2</asp:ListItem><asp:ListItem>A3</asp:ListItem>
                <asp:ListItem>B1</asp:ListItem><asp:ListItem>B2</asp:ListItem>
                <asp:ListItem>C1</asp:ListItem><asp:ListItem>C2</asp:ListItem>
                <asp:ListItem>D</asp:ListItem><asp:ListItem>E</asp:ListItem><asp:ListItem>F</asp:ListItem>
                <asp:ListItem>M</asp:ListItem><asp:ListItem>N</asp:ListItem><asp:ListItem>P</asp:ListItem>
            </asp:DropDownList></td>
        </tr>
        <tr>
            <td>身份证</td><td><asp:TextBox ID="txtstudentpin" runat="server" CssClass="input" /></td>
            <td>电话</td><td><asp:TextBox ID="txtphone" runat="server" CssClass="input" /></td>
        </tr>
        <tr>
            <td>地址</td><td><asp:TextBox ID="txtaddress" runat="server" CssClass="input" /></td>
            <td>邮编</td><td><asp:TextBox ID="txtpostcode" runat="server" CssClass="input" /></td>
        </tr>
        <tr>
            <td>摩托车驾驶证到期</td><td><asp:TextBox ID="txtmotoenddate" runat="server" CssClass="input" /> <span class="tips">无摩托车驾驶证请留空</span></td>
            <td>居住证</td><td><asp:TextBox ID="txtjuzhucode" runat="server" CssClass="input" /></td>
        </tr>
        <tr>
            <td>介绍人</td><td><asp:TextBox ID="txtintroducer" runat="server" CssClass="input" /></td>
            <td>学费</td><td><asp:TextBox ID="txtxuefei" runat="server" CssClass="input" /></td>
        </tr>
        <tr>
            <td>照片</td><td colspan="3"><asp:FileUpload ID="fuPhoto" runat="server" /> <img id="imgPhoto" alt="" width="90" /></td>
        </tr>
        <tr>
            <td>备注</td><td colspan="3"><asp:TextBox ID="txtremark" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td>
        </tr>
        <tr>
            <td></td><td colspan="3"><asp:Button ID="btnSave" runat="server" Text="保存" CssClass="button" OnClick="btnSave_Click" /> <asp:Literal ID="ltlShowTips" runat="server" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
