<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelriTor.DrivingSchool.WebClient.MainLeftMenu" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>功能菜单</title>
    <link href="css/<%= UserStyle %>.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/common.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <div class="menu">
            <div class="menutitle">学员管理</div>
            <a href="students.aspx" target="main">学员列表</a>
            <a href="studentedit.aspx?action=add" target="main">学员报名</a>
            <a href="studentsearch.aspx" target="main">学员查询</a>

            <div class="menutitle">体检与名单</div>
            <a href="bodychecktable.aspx?t=bodycheck" target="main">体检名单</a>
            <a href="bodychecktable.aspx?t=bd" target="main">本地</a>
            <a href="bodychecktable.aspx?t=wd" target="main">外地</a>
            <a href="bodychecktable.aspx?t=bz" target="main">本增</a>
            <a href="bodychecktable.aspx?t=wz" target="main">外增</a>

            <div class="menutitle">车管所受理</div>
            <a href="cheguansuoshouli.aspx" target="main">送车管所受理</a>
            <a href="cheguansuoshouli.aspx?t=yes" target="main">已送车管所</a>

            <div class="menutitle">考试预约</div>
            <a href="examkm1.aspx?km=km1" target="main">科目一考试预约</a>
            <a href="examkm1.aspx?km=km2" target="main">科目二考试预约</a>
            <a href="examkm1.aspx?km=km3" target="main">科目三考试预约</a>
            <a href="examkm1.aspx?km=km4" target="main">科目四考试预约</a>

            <div class="menutitle">成绩录入</div>
            <a href="examscore1.aspx" target="main">科目一成绩录入</a>
            <a href="examscore2.aspx" target="main">科目二成绩录入</a>
            <a href="examscore3.aspx" target="main">科目三成绩录入</a>
            <a href="examscore4.aspx" target="main">科目四成绩录入</a>

            <div class="menutitle">财务管理</div>
            <a href="finance.aspx?km=xf" target="main">学费</a>
            <a href="finance.aspx?km=km1" target="main">科目一业务费</a>
            <a href="finance.aspx?km=km2" target="main">科目二业务费</a>
            <a href="finance.aspx?km=km3" target="main">科目三业务费</a>
            <a href="finance.aspx?km=km4" target="main">科目四业务费</a>
            <a href="financestat.aspx" target="main">财务统计</a>

            <asp:Panel ID="panelSystemMange" runat="server">
                <div class="menutitle">系统管理</div>
                <a href="schools.aspx" target="main">分校管理</a>
                <a href="cars.aspx" target="main">教练车管理</a>
                <a href="members.aspx" target="main">管理员列表</a>
                <a href="memberedit.aspx?action=add" target="main">添加管理员</a>
            </asp:Panel>

            <div class="menutitle">个人设置</div>
            <a href="modifypwd.aspx" target="main">修改密码</a>
            <a href="dslogout.aspx" target="_top">退出</a>
        </div>
    </form>
</body>
</html>
