<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.memberedit" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理员帐号</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <table class="tablelist" width="600" cellpadding="6" cellspacing="0">
            <tr class="tablehead"><td colspan="2">管理员帐号 <asp:Literal ID="ltlShowTips" runat="server" /></td></tr>
            <tr>
                <td align="right" width="110"><label for="txtMembername">登录帐号：</label></td>
                <td><asp:TextBox ID="txtMembername" runat="server" CssClass="input" MaxLength="50" /></td>
            </tr>
            <tr>
                <td align="right"><label for="txtMemberpwd">登录密码：</label></td>
                <td><asp:TextBox ID="txtMemberpwd" runat="server" TextMode="Password" CssClass="input" MaxLength="50" />
                    <span class="tips"><asp:Literal ID="ltlEditPwdTips" runat="server" /></span></td>
            </tr>
            <tr>
                <td align="right"><label for="txtJobName">职务：</label></td>
                <td><asp:TextBox ID="txtJobName" runat="server" CssClass="input" MaxLength="50" /></td>
            </tr>
            <tr>
                <td align="right">帐号状态：</td>
                <td><asp:CheckBox ID="chkIsFobiden" runat="server" Text="禁用帐号" /></td>
            </tr>
            <tr>
                <td align="right">操作权限：</td>
                <td>
                    <asp:CheckBox ID="chkAddStudentInfo" runat="server" Text="添加学员" />
                    <asp:CheckBox ID="chkUpdateStudentInfo" runat="server" Text="修改学员" />
                    <asp:CheckBox ID="chkDeleteStudentInfo" runat="server" Text="删除学员" /><br />
                    <asp:CheckBox ID="chkSchoolManage" runat="server" Text="分校管理" />
                    <asp:CheckBox ID="chkCarManage" runat="server" Text="教练车管理" />
                    <asp:CheckBox ID="chkPostToCheguan" runat="server" Text="送车管所受理" /><br />
                    <asp:CheckBox ID="chkExamManage" runat="server" Text="考试预约" />
                    <asp:CheckBox ID="chkScoreManage" runat="server" Text="成绩录入" />
                    <asp:CheckBox ID="chkFinanceXf" runat="server" Text="学费收款" /><br />
                    <asp:CheckBox ID="chkFinanceKm1" runat="server" Text="科目一业务费" />
                    <asp:CheckBox ID="chkFinanceKm2" runat="server" Text="科目二业务费" />
                    <asp:CheckBox ID="chkFinanceKm3" runat="server" Text="科目三业务费" />
                    <asp:CheckBox ID="chkFinanceKm4" runat="server" Text="科目四业务费" /><br />
                    <asp:CheckBox ID="chkMemberManage" runat="server" Text="管理员管理" />
                </td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="btnSave" runat="server" Text="保存" CssClass="button" OnClick="btnSave_Click" />
                    &nbsp; <a href="members.aspx">返回管理员列表</a></td>
            </tr>
        </table>
    </form>
</body>
</html>
