/*
 * Drives the running site over HTTP with WebSession and checks results both in the returned HTML
 * and URL and in the database through the Core factories. It covers login refusals, the one-time
 * upgrade of an MD5 password, and logout. It also covers the frame menu and thirty-day reminders,
 * skins, password changes, member permissions, and grid editing of schools and cars.
 */
using System;
using System.Collections.Generic;
using System.Web;
using SelriTor.DrivingSchool.Core;
using Xunit;

namespace SelriTor.DrivingSchool.Tests
{
    /// <summary>Login, frames, skins, passwords, members, schools, cars and tips over HTTP against the site run.sh test starts.</summary>
    public class SiteAdminTests
    {
        /// <summary>
        /// Stores the password as plain MD5, the legacy form that Security.Login accepts and then
        /// rehashes.
        /// </summary>
        internal static void NewMember(string name, string pwd, bool fobiden = false)
        {
            MemberInfo m = new MemberInfo();
            m.Membername = name;
            m.Memberpwd = Utils.MD5(pwd);
            m.JobName = "教练";
            m.IsFobiden = fobiden;
            MemberFactory.AddMember(m);
        }

        [Fact]
        public void LoginRefusesEmptyWrongAndDisabledThenLogoutEndsTheSession()
        {
            NewMember("locked", "pwd", true);
            // The empty-field message comes from the login page; Security.Login has no such text.
            Assert.Contains("登录帐号或者密码不能为空", WebSession.LoggedIn("admin", "").Html);
            Assert.Contains("登录帐号或者密码错误", WebSession.LoggedIn("admin", "wrong").Html);
            Assert.Contains("该帐号已被禁用", WebSession.LoggedIn("locked", "pwd").Html);

            WebSession web = WebSession.LoggedIn();
            Assert.EndsWith("/main.aspx", web.Url);
            // The first successful admin login replaced the MD5 value. A second login must leave
            // the new hash as it is, since it is no longer legacy.
            string upgraded = MemberFactory.GetMemberByMembername("admin").Memberpwd;
            Assert.NotEqual(Utils.MD5("admin"), upgraded);
            Assert.EndsWith("/main.aspx", WebSession.LoggedIn().Url);
            Assert.Equal(upgraded, MemberFactory.GetMemberByMembername("admin").Memberpwd);
            web.Get("students.aspx");
            Assert.EndsWith("/students.aspx", web.Url);
            // Logout abandons the session, so the next protected page sends the browser to
            // dslogin.aspx.
            web.Get("dslogout.aspx");
            web.Get("students.aspx");
            Assert.EndsWith("/dslogin.aspx", web.Url);
        }

        [Fact]
        public void FramesMenuAndDashboardRemindersOfTheNextThirtyDays()
        {
            CarInfo car = new CarInfo();
            car.carno = "粤A-DUE01";
            car.yearcheckenddate = DateTime.Now.AddDays(10);
            CarFactory.Add(car);
            // The same CarInfo object is added twice, and each Add writes the values it holds at
            // that call.
            car.carno = "粤A-LATER";
            car.yearcheckenddate = DateTime.Now.AddDays(90);
            CarFactory.Add(car);
            StudentInfo s = new StudentInfo();
            // The angle brackets check that SysInfo HTML-encodes names; each reminder entry is
            // followed by a comma.
            s.studentname = "摩托<到期>";
            s.ismoto = true;
            // The 5 and 10 days fall inside the thirty-day window; the car at 90 days does not.
            s.motoenddate = DateTime.Now.AddDays(5);
            StudentFactory.Add(s);

            WebSession web = WebSession.LoggedIn();
            foreach (string frame in new[] { "MainTopFrame.aspx", "MainLeftMenu.aspx", "SysInfo.aspx" }) Assert.Contains(frame, web.Html);
            web.Get("MainLeftMenu.aspx");
            foreach (string link in new[] { "students.aspx", "studentedit.aspx?action=add", "studentsearch.aspx", "bodychecktable.aspx?t=wz", "cheguansuoshouli.aspx?t=yes", "examkm1.aspx?km=km4", "examscore1.aspx", "examscore4.aspx", "finance.aspx?km=xf", "finance.aspx?km=km4", "financestat.aspx", "schools.aspx", "cars.aspx", "members.aspx", "memberedit.aspx?action=add", "modifypwd.aspx", "dslogout.aspx" })
                Assert.Contains("href=\"" + link.Replace("&", "&amp;") + "\"", web.Html);
            web.Get("SysInfo.aspx");
            Assert.Contains("欢迎 admin 登录系统，您的身份是：系统管理员", web.Html);
            Assert.Contains("摩托&lt;到期&gt;,", web.Html);
            Assert.Contains("粤A-DUE01,", web.Html);
            Assert.DoesNotContain("粤A-LATER", web.Html);
        }

        [Fact]
        public void ChangeSkinIsSavedAndUsedByThePages()
        {
            NewMember("skinner", "pwd");
            WebSession web = WebSession.LoggedIn("skinner", "pwd");
            // A new member starts on css/default.css; Changeskin saves the style on the member,
            // and later pages use css/blue.css.
            Assert.Contains("css/default.css", web.Get("SysInfo.aspx"));
            web.Get("Changeskin.aspx?Style=blue");
            Assert.Equal("blue", MemberFactory.GetMemberByMembername("skinner").UserStyle);
            Assert.Contains("css/blue.css", web.Get("SysInfo.aspx"));
        }

        [Fact]
        public void ChangeOwnPasswordRefusesAMismatchAndWorksAtNextLogin()
        {
            NewMember("pwduser", "old");
            WebSession web = WebSession.LoggedIn("pwduser", "old");
            web.Get("modifypwd.aspx");
            // The mismatched submit must leave the old password working.
            Assert.Contains("两次输入的密码不相同", web.Submit("btnSave", WebSession.Form("txtMemberpwd", "new1", "txtMemberpwd2", "new2")));
            Assert.True(Utils.CheckPassword("old", MemberFactory.GetMemberByMembername("pwduser").Memberpwd));
            web.Get("modifypwd.aspx");
            Assert.Contains("成功修改密码", web.Submit("btnSave", WebSession.Form("txtMemberpwd", "new1", "txtMemberpwd2", "new1")));
            Assert.Contains("登录帐号或者密码错误", WebSession.LoggedIn("pwduser", "old").Html);
            Assert.EndsWith("/main.aspx", WebSession.LoggedIn("pwduser", "new1").Url);
            // The new password is stored as a salted hash, not MD5.
            Assert.NotEqual(Utils.MD5("new1"), MemberFactory.GetMemberByMembername("pwduser").Memberpwd);
        }

        [Fact]
        public void MembersAreAddedEditedAndDeletedAndPermissionsLimitPages()
        {
            WebSession admin = WebSession.LoggedIn();
            admin.Get("memberedit.aspx?action=add");
            // A chk field posted as on marks that checkbox as ticked; the page stores the password
            // hashed.
            Assert.Contains("添加管理员帐号成功", admin.Submit("btnSave", WebSession.Form("txtMembername", "clerk", "txtMemberpwd", "pwd", "txtJobName", "文员", "chkAddStudentInfo", "on")));
            MemberInfo clerk = MemberFactory.GetMemberByMembername("clerk");
            Assert.NotEqual(Utils.MD5("pwd"), clerk.Memberpwd);
            Assert.True(clerk.Permission.AddStudentInfo);
            Assert.False(clerk.Permission.SchoolManage);

            WebSession web = WebSession.LoggedIn("clerk", "pwd");
            web.Get("schools.aspx");
            // Without the permission, the page redirects to tips.aspx with the message in the
            // query string.
            Assert.EndsWith("/tips.aspx?tips=您没有管理分校的操作权限", web.Url);
            Assert.Contains("您没有管理分校的操作权限", web.Html);
            web.Get("members.aspx");
            Assert.Contains("您没有管理员管理的操作权限", web.Html);
            Assert.Contains("您没有学员财务的操作权限", web.Get("finance.aspx"));
            Assert.Contains("您没有科目二业务费收款的操作权限", web.Get("financepay.aspx?km=km2&studentid=1"));

            admin.Get("memberedit.aspx?action=edit&membername=clerk");
            Assert.Contains("value=\"文员\"", admin.Html);
            // An empty password keeps the existing one. Only chkSchoolManage is posted here, yet
            // AddStudentInfo is expected to remain set.
            admin.Submit("btnSave", WebSession.Form("txtMemberpwd", "", "chkSchoolManage", "on"));
            clerk = MemberFactory.GetMemberByMembername("clerk");
            Assert.True(clerk.Permission.SchoolManage && clerk.Permission.AddStudentInfo);
            Assert.True(Utils.CheckPassword("pwd", clerk.Memberpwd));
            web.Get("schools.aspx");
            Assert.EndsWith("/schools.aspx", web.Url);

            admin.Get("members.aspx");
            // Click takes the link text and a piece of text that picks out its row.
            admin.Click("删除", ">clerk<");
            Assert.Null(MemberFactory.GetMemberByMembername("clerk"));
            Assert.DoesNotContain(">clerk<", admin.Html);
        }

        [Fact]
        public void SchoolsAreAddedEditedInTheGridDeletedAndFillTheDropDowns()
        {
            WebSession web = WebSession.LoggedIn();
            web.Get("schools.aspx");
            web.Submit("btnAdd", WebSession.Form("txtschoolname", "东区分校", "txtschoolmanager", "李校长"));
            Assert.Contains("李校长", web.Row("东区分校"));
            web.Click("编辑", "东区分校");
            // RowField looks up the generated name of txtschoolname in the row being edited, whose
            // text box shows the current name as its value.
            web.Click("更新", "value=\"东区分校\"", WebSession.Form(web.RowField("value=\"东区分校\"", "txtschoolname"), "东城分校"));
            SchoolInfo school = SchoolFactory.GetAll().Find(x => x.schoolname == "东城分校");
            Assert.Equal("李校长", school.schoolmanager);
            Assert.Contains(">东城分校</option>", web.Get("studentedit.aspx?action=add"));
            // The renamed school also fills the drop-downs of the student edit and list pages.
            Assert.Contains(">东城分校</option>", web.Get("students.aspx"));

            web.Get("schools.aspx");
            web.Click("删除", "东城分校");
            Assert.Null(SchoolFactory.GetById(school.schoolid));
        }

        [Fact]
        public void CarsAreAddedEditedInTheGridAndDeleted()
        {
            WebSession web = WebSession.LoggedIn();
            web.Get("cars.aspx");
            // The date is typed as yyyy-MM-dd and read back as a DateTime.
            Assert.Contains("新增教练车成功", web.Submit("btnAdd", WebSession.Form("txtcarno", "粤B-12345", "txtyearcheckenddate", "2027-03-01", "txtmanager", "赵教练", "txtmanagerphone", "13800000000")));
            CarInfo car = CarFactory.GetAll().Find(x => x.carno == "粤B-12345");
            Assert.Equal(new DateTime(2027, 3, 1), car.yearcheckenddate);
            web.Get("cars.aspx");
            web.Click("编辑", "粤B-12345");
            string row = "value=\"粤B-12345\"";
            web.Click("更新", row, WebSession.Form(web.RowField(row, "txtmanager"), "钱教练", web.RowField(row, "txtyearcheckenddate"), "2027-04-02"));
            car = CarFactory.GetById(car.carid);
            Assert.Equal("钱教练", car.manager);
            Assert.Equal(new DateTime(2027, 4, 2), car.yearcheckenddate);
            // The grid shows the updated date in the same yyyy-MM-dd form.
            Assert.Contains("2027-04-02", web.Row("粤B-12345"));
            web.Click("删除", "粤B-12345");
            Assert.Null(CarFactory.GetById(car.carid));
        }

        [Fact]
        public void TipsShowsTheMessage()
        {
            WebSession web = WebSession.LoggedIn();
            // The Chinese message is URL-encoded for the query string and is expected back as page
            // text.
            Assert.Contains("操作成功，请返回", web.Get("tips.aspx?tips=" + HttpUtility.UrlEncode("操作成功，请返回")));
        }
    }
}
