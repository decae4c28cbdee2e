/*
 * Exercises the running site through a logged-in WebSession and checks both the returned HTML and
 * the rows the Core factories read back. Test data is seeded straight through the factories by the
 * Student, School and Pay helpers rather than through the pages. Label and Ticked read whatever
 * page the session last loaded. They must therefore run after the Get that shows the wanted rows
 * and before a Submit replaces that HTML.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SelriTor.DrivingSchool.Core;
using Xunit;

namespace SelriTor.DrivingSchool.Tests
{
    /// <summary>Students, their lists, the vehicle office, exams and fees over HTTP against the site run.sh test starts.</summary>
    public class SiteStudentTests
    {
        /// <summary>A student as studentedit.aspx enrols one: the Students row and its Exams row.</summary>
        internal static int Student(string name, string area = "本地", bool posted = false, int schoolid = 0, DateTime? signupdate = null)
        {
            StudentInfo s = new StudentInfo();
            s.studentname = name;
            s.cityarea = area;
            s.ispostto = posted;
            s.schoolid = schoolid;
            // A null date falls back to the current time, so callers that do not care about
            // sign-up date filters can leave it out.
            s.signupdate = signupdate ?? DateTime.Now;
            int id = StudentFactory.Add(s);
            ExamInfo exam = new ExamInfo();
            exam.studentid = id;
            exam.studentname = name;
            // The exam row is stored under the new student's id, which is what ExamFactory.Get and
            // the exam pages look it up by.
            ExamFactory.Add(exam);
            return id;
        }

        internal static int School(string name)
        {
            SchoolInfo school = new SchoolInfo();
            school.schoolname = name;
            SchoolFactory.AddSchool(school);
            // AddSchool gives no id back here, so the school is found again by name. If two
            // schools share a name, Find returns the first in GetAll's order, which is why each
            // test uses a name of its own.
            return SchoolFactory.GetAll().Find(x => x.schoolname == name).schoolid;
        }

        internal static void Pay(int studentid, int payment, int paystatus, int kmstatus, DateTime paydate)
        {
            FinancePayListInfo item = new FinancePayListInfo();
            item.studentid = studentid; item.payment = payment; item.paystatus = paystatus; item.kmstatus = kmstatus; item.paydate = paydate;
            FinancePayListFactory.Add(item);
        }

        private static string Label(WebSession web, string id)
        {
            // Takes the text between the tag carrying that id and the next '<', so <span
            // id="lblkm1total">300</span> gives "300". A missing id gives an empty string, because
            // a failed match's group value is empty.
            return Regex.Match(web.Html, "id=\"" + id + "\"[^>]*>([^<]*)<").Groups[1].Value;
        }

        /// <summary>Ticks the rows' chkIsSelect boxes of the named students.</summary>
        private static Dictionary<string, string> Ticked(WebSession web, params string[] names)
        {
            var form = new Dictionary<string, string>();
            // Keys the form by the row's full checkbox name, which ends in $chkIsSelect. The '>'
            // and '<' around the name make it match a whole cell text; a name shown in no row
            // makes Row throw.
            foreach (string name in names) form[web.RowField(">" + name + "<", "chkIsSelect")] = "on";
            return form;
        }

        [Fact]
        public void EnrolAStudentWithPhotoThenEditKeepsEveryField()
        {
            int schoolid = School("报名分校");
            byte[] photo = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3, 4 };
            WebSession web = WebSession.LoggedIn();
            web.Get("studentedit.aspx?action=add");
            // Fields not named here keep the values of the add page as loaded. The photo goes up
            // under Submit's default file name, photo.png.
            web.Submit("btnSave", WebSession.Form("txtstudentname", "王小五", "txtsignupdate", "2026-11-20", "ddlcityarea", "外地", "ddlschool", schoolid.ToString(), "ddlcartype", "C1",
                "txtstudentpin", "440100200001010011", "txtaddress", "广州市", "txtphone", "13900000000", "txtpostcode", "510000", "txtmotoenddate", "2027-01-05",
                "txtjuzhucode", "JZ01", "txtintroducer", "李四", "txtxuefei", "3000", "txtremark", "夜班"), "", "", "fuPhoto", photo);
            Assert.Contains("录入学员信息成功", web.Html);
            web.Get("studentedit.aspx?action=add");
            // A .txt upload must be refused with the message checked below, and no student row may
            // be written for it.
            web.Submit("btnSave", WebSession.Form("txtstudentname", "文本照片"), "", "", "fuPhoto", new byte[] { 0x61, 0x62 }, "notes.txt");
            Assert.Contains("照片只能是", web.Html);
            int none = 0;
            // GetListByPaging reports the match count through the ref argument, so zero here means
            // nothing was saved.
            StudentFactory.GetListByPaging(" and studentname='文本照片'", 1, 10, ref none);
            Assert.Equal(0, none);

            int total = 0;
            StudentInfo s = StudentFactory.GetListByPaging(" and studentname='王小五'", 1, 10, ref total)[0];
            // ismoto is expected true although the test posts no field by that name.
            Assert.Equal(new object[] { new DateTime(2026, 11, 20), "外地", schoolid, "C1", "440100200001010011", "广州市", "510000", true, new DateTime(2027, 1, 5), "JZ01", "李四", "3000", "夜班" },
                new object[] { s.signupdate, s.cityarea, s.schoolid, s.cartype, s.studentpin, s.address, s.postcode, s.ismoto, s.motoenddate, s.juzhucode, s.introducer, s.xuefei, s.remark });
            Assert.Equal("王小五", ExamFactory.Get(s.studentid).studentname);
            Assert.StartsWith("/photos/", s.photopath);
            // photopath is site-relative, and GetBytes resolves it against the site URL, so this
            // proves the stored file is the uploaded bytes.
            Assert.Equal(photo, web.GetBytes(s.photopath));

            web.Get("studentedit.aspx?action=edit&studentid=" + s.studentid);
            foreach (string shown in new[] { "value=\"510000\"", "value=\"JZ01\"", "value=\"李四\"", "value=\"3000\"", "value=\"2027-01-05\"", "selected=\"selected\" value=\"外地\"" })
                Assert.Contains(shown, web.Html);
            // The postback resends every value the edit page rendered, so only the phone changes.
            // The next asserts check that the other fields, and the photo path sent without a new
            // file, survive the round trip.
            Assert.Contains("修改学员信息成功", web.Submit("btnSave", WebSession.Form("txtphone", "13800000000")));
            StudentInfo edited = StudentFactory.GetById(s.studentid);
            Assert.Equal("13800000000", edited.phone);
            Assert.Equal(new[] { "510000", "JZ01", "李四", "3000", s.photopath, "外地" }, new[] { edited.postcode, edited.juzhucode, edited.introducer, edited.xuefei, edited.photopath, edited.cityarea });
        }

        [Fact]
        public void StudentListsSearchShowDetailsAndDeleteTakesExamAndFinanceRows()
        {
            int schoolid = School("列表分校");
            // The 15:00 time on the search's start day checks that a sign-up later that day still
            // falls in a range starting on 2005-6-1. The second student, on 6-9, lies outside it.
            int a = Student("列表甲", "本增", false, schoolid, new DateTime(2005, 6, 1, 15, 0, 0));
            Student("列表乙", "本地", false, schoolid, new DateTime(2005, 6, 9));
            FinancePayInfo pay = new FinancePayInfo();
            pay.studentid = a; pay.paystatus = 1; pay.km1total = 300; pay.km1debt = 100;
            // Gives the detail page a km1 total of 300 and a debt of 100 to show.
            FinancePayFactory.Add(pay);
            Pay(a, 200, 1, 1, DateTime.Now);

            WebSession web = WebSession.LoggedIn();
            web.Get("students.aspx");
            web.Submit("btnSearch", WebSession.Form("txtStartDate", "2005-6-1", "txtEndDate", "2005-6-5"));
            Assert.Contains("列表甲", web.Html);
            Assert.DoesNotContain("列表乙", web.Html);
            web.Get("studentsearch.aspx");
            web.Submit("btnSearch", WebSession.Form("txtKw", "列表", "ddlschool", schoolid.ToString(), "ddlcityarea", "本增"));
            Assert.Contains("列表甲", web.Html);
            Assert.DoesNotContain("列表乙", web.Html);

            web.Get("studentdetail.aspx?studentid=" + a);
            Assert.Equal(new[] { "列表甲", "列表分校", "未预约", "无", "300", "100" },
                new[] { Label(web, "lblstudentname"), Label(web, "lblschool"), Label(web, "lblexamkm1"), Label(web, "lblscorekm1"), Label(web, "lblkm1total"), Label(web, "lblkm1debt") });

            web.Get("students.aspx");
            web.Submit("btnSearch", WebSession.Form("txtKw", "列表"));
            // Deletes through the row's grid command. The asserts after it require the Exams row
            // and both finance records of that student to go too, with paystatus 1 and kmstatus 1
            // as written by Pay above.
            web.Click("删除", ">列表甲<");
            Assert.DoesNotContain("列表甲", web.Html);
            Assert.Contains("列表乙", web.Html);
            Assert.Null(StudentFactory.GetById(a));
            Assert.Null(ExamFactory.Get(a));
            Assert.Null(FinancePayFactory.Get(a, 1));
            Assert.Empty(FinancePayListFactory.GetAll(a, 1, 1));
            Assert.Contains("该学员不存在", web.Get("studentdetail.aspx?studentid=" + a));

            // the delete right is taken away while the clerk's list is open
            int kept = Student("列表丙");
            // The member is granted the delete right and logs in, so the list is rendered with
            // delete links. The right is then withdrawn before the click.
            SiteAdminTests.NewMember("deleter", "pwd");
            MemberInfo deleter = MemberFactory.GetMemberByMembername("deleter");
            deleter.Permission.DeleteStudentInfo = true;
            MemberFactory.UpdateMember(deleter);
            WebSession clerk = WebSession.LoggedIn("deleter", "pwd");
            clerk.Get("students.aspx");
            deleter.Permission.DeleteStudentInfo = false;
            MemberFactory.UpdateMember(deleter);
            // The postback comes from the page rendered while the right was held. The student must
            // still exist afterwards, and the page that comes back must carry no delete link.
            clerk.Click("删除", ">列表丙<");
            Assert.NotNull(StudentFactory.GetById(kept));
            Assert.DoesNotContain(">删除<", clerk.Html);
        }

        [Fact]
        public void BodyCheckTablesListStudentsNotYetSentByArea()
        {
            Student("体检外地", "外地");
            Student("体检本地", "本地");
            // This student is already marked as sent and must be left out of the t=wd list even
            // though its area matches.
            Student("体检已送", "外地", true);
            WebSession web = WebSession.LoggedIn();
            web.Get("bodychecktable.aspx?t=wd");
            Assert.Contains("外地学员名单", web.Html);
            Assert.Contains("体检外地", web.Html);
            Assert.DoesNotContain("体检本地", web.Html);
            Assert.DoesNotContain("体检已送", web.Html);
            // t=bodycheck lists both areas; it does not check the already-sent student either way.
            web.Get("bodychecktable.aspx?t=bodycheck");
            Assert.Contains("体检本地", web.Html);
            Assert.Contains("体检外地", web.Html);
        }

        [Fact]
        public void VehicleOfficeSendsAndCancelsTheTickedStudents()
        {
            int a = Student("送审甲"), b = Student("送审乙");
            WebSession web = WebSession.LoggedIn();
            web.Get("cheguansuoshouli.aspx");
            // Only the ticked student is marked as sent; the untouched one proves the batch is
            // limited to ticked rows.
            web.Submit("btnBatchPost", Ticked(web, "送审甲"));
            Assert.True(StudentFactory.GetById(a).ispostto);
            Assert.False(StudentFactory.GetById(b).ispostto);
            web.Get("cheguansuoshouli.aspx?t=yes");
            // The t=yes list shows the students already sent, which is where the cancel button
            // finds the ticked row. After cancelling, the returned page no longer lists it.
            web.Submit("btnBatchCancelPost", Ticked(web, "送审甲"));
            Assert.False(StudentFactory.GetById(a).ispostto);
            Assert.DoesNotContain("送审甲", web.Html);
        }

        [Fact]
        public void ExamBookingSetsTheDateAndKm3RefusesStudentsInArrears()
        {
            int a = Student("预约甲", "本地", true);
            WebSession web = WebSession.LoggedIn();
            web.Get("examkm1.aspx?km=km1");
            // Ticked's form is copied so the date field can be added to it. Submit returns the new
            // HTML, which must carry the success message and the redirect script back to the km1
            // page.
            Assert.Contains("科目一批量预约成功", web.Submit("btnBatchPost", new Dictionary<string, string>(Ticked(web, "预约甲")) { { "txtkmdate", "2026-12-24" } }));
            Assert.Contains("window.location.href='examkm1.aspx?km=km1'", web.Html);
            // The date is stored as the timestamp of that day's midnight, the value
            // Utils.DateToTimestamp gives for a bare date.
            Assert.Equal(Utils.DateToTimestamp(new DateTime(2026, 12, 24)), ExamFactory.Get(a).km1date);

            int owing = Student("欠费丙", "本地", true), paid = Student("已缴丁", "本地", true);
            List<int> both = new List<int> { owing, paid };
            // Both students get km1 and km2 bookings before the km3 page is loaded.
            ExamFactory.BatchUpdateKM1Date(1000, both);
            ExamFactory.BatchUpdateKM2Date(2000, both);
            foreach (int id in both)
            {
                FinancePayInfo pay = new FinancePayInfo();
                // Only the first student owes tuition (xfdebt 100), which is what splits the two
                // outcomes below.
                pay.studentid = id; pay.paystatus = 1; pay.xfdebt = id == owing ? 100 : 0;
                FinancePayFactory.Add(pay);
            }
            web.Get("examkm1.aspx?km=km3");
            web.Submit("btnBatchPost", Ticked(web, "欠费丙", "已缴丁"));
            Assert.Contains("预约不成功，因如下学员欠费：欠费丙,<", web.Html);
            // With one of the two ticked students in arrears, the batch must book neither. The sum
            // of their km3 dates is therefore still zero.
            Assert.Equal(0, ExamFactory.Get(owing).km3date + ExamFactory.Get(paid).km3date);
            // Reloads the page so the next postback starts from a freshly rendered form.
            web.Get("examkm1.aspx?km=km3");
            Assert.Contains("科目三批量预约成功", web.Submit("btnBatchPost", Ticked(web, "已缴丁")));
            Assert.NotEqual(0, ExamFactory.Get(paid).km3date);
        }

        [Fact]
        public void ScorePagesPassFailAndCancelPerRowAndInBatches()
        {
            WebSession web = WebSession.LoggedIn();
            int booked = Utils.DateToTimestamp(DateTime.Today);
            for (int km = 1; km <= 4; km++)
            {
                // Reads km{n}score, km{n}times or km{n}date of a student by reflection, so one
                // loop body covers all four subjects. The lambda is only called within its own
                // iteration.
                Func<int, string, int> value = (id, field) => (int)typeof(ExamInfo).GetProperty("km" + km + field).GetValue(ExamFactory.Get(id));
                var ids = new Dictionary<string, int>();
                // One student per outcome: pass and fail by row link, cancel by row link, then
                // pass and fail in batches.
                foreach (string role in new[] { "及", "不", "消", "批及", "批不" }) ids[role] = Student("成绩" + km + role);
                // Calls BatchUpdateKM1Date to BatchUpdateKM4Date by name, giving all five the same
                // booked timestamp for today.
                typeof(ExamFactory).GetMethod("BatchUpdateKM" + km + "Date").Invoke(null, new object[] { booked, new List<int>(ids.Values) });
                string page = "examscore" + km + ".aspx";

                web.Get(page);
                web.Click("及格", ">成绩" + km + "及<");
                // A pass is expected to leave score 1, times 1 and the booked date intact, and the
                // passed row drops off the page.
                Assert.Equal(new[] { 1, 1, booked }, new[] { value(ids["及"], "score"), value(ids["及"], "times"), value(ids["及"], "date") });
                Assert.DoesNotContain("成绩" + km + "及<", web.Html);
                web.Click("不及格", ">成绩" + km + "不<");
                // A fail gives score 2 and times 1, and clears the date back to 0.
                Assert.Equal(new[] { 2, 1, 0 }, new[] { value(ids["不"], "score"), value(ids["不"], "times"), value(ids["不"], "date") });
                web.Click("取消预约", ">成绩" + km + "消<");
                // Cancelling a booking clears the date without counting an attempt.
                Assert.Equal(new[] { 0, 0 }, new[] { value(ids["消"], "date"), value(ids["消"], "times") });

                Assert.Contains("成绩批量提交成功", web.Submit("btnBatchPass", Ticked(web, "成绩" + km + "批及")));
                Assert.Equal(new[] { 1, 1, booked }, new[] { value(ids["批及"], "score"), value(ids["批及"], "times"), value(ids["批及"], "date") });
                // Reloaded before the batch fail so the ticked row is looked up in a fresh page.
                web.Get(page);
                web.Submit("btnBatchNotPass", Ticked(web, "成绩" + km + "批不"));
                Assert.Equal(new[] { 2, 1, 0 }, new[] { value(ids["批不"], "score"), value(ids["批不"], "times"), value(ids["批不"], "date") });
            }
        }

        [Fact]
        public void FeesReceivedAndPaidOutUpdateTotalAndDebt()
        {
            // The angle brackets in the name check that pages encode it: the row is found by
            // &lt;…&gt; and the message shows the encoded name.
            int a = Student("缴费<甲>");
            WebSession web = WebSession.LoggedIn();
            web.Get("finance.aspx?km=km2");
            // The row's link carries the student id; inside the HTML attribute its '&' is written
            // as &amp;.
            Assert.Contains("financepay.aspx?km=km2&amp;studentid=" + a + "\"", web.Row(">缴费&lt;甲&gt;<"));

            web.Get("financepay.aspx?km=km2&studentid=" + a);
            web.Submit("btnGet", WebSession.Form("txtYingshou", "800", "txtYiShou", "300"));
            // Received 300 then 200 against a total of 800 leaves a debt of 800 - 300 - 200 = 300.
            // The second post does not resend the total.
            web.Submit("btnGet", WebSession.Form("txtYiShou", "200"));
            FinancePayInfo get = FinancePayFactory.Get(a, 1);
            Assert.Equal(new[] { 800, 300 }, new[] { get.km2total, get.km2debt });
            // GetAll(a, 1, 2) lists the receipts for kmstatus 2, the km2 pages, in the order they
            // were made.
            Assert.Equal(new[] { 300, 200 }, FinancePayListFactory.GetAll(a, 1, 2).ConvertAll(x => x.payment));
            Assert.Contains("学员【缴费&lt;甲&gt;】应收科目二业务费 800 元，欠款 300 元", web.Html);

            // Paying out 150 of 150 leaves a debt of 0 in the paystatus 2 record, with a single
            // line in its list.
            web.Submit("btnPay", WebSession.Form("txtYingfu", "150", "txtYifu", "150"));
            FinancePayInfo paid = FinancePayFactory.Get(a, 2);
            Assert.Equal(new[] { 150, 0 }, new[] { paid.km2total, paid.km2debt });
            Assert.Single(FinancePayListFactory.GetAll(a, 2, 2));
            Assert.Contains("应付科目二业务费 150 元，欠款 0 元", web.Html);
        }

        [Fact]
        public void FinanceStatSumsBetweenTwoDatesForOneSchoolOrAll()
        {
            int schoolid = School("统计页分校");
            int a = Student("统计页甲", "本地", false, schoolid), b = Student("统计页乙");
            // For the school's student, the 9:00 and 18:00 receipts fall in 2006-02-01 to 02-02,
            // giving 200 + 50 = 250. The 18:00 one shows the end day counts in full. The 02-02
            // payout of 40 is in range, and the 999 on 02-03 is outside.
            Pay(a, 200, 1, 2, new DateTime(2006, 2, 1, 9, 0, 0));
            Pay(a, 50, 1, 2, new DateTime(2006, 2, 2, 18, 0, 0));
            Pay(a, 40, 2, 2, new DateTime(2006, 2, 2));
            Pay(a, 999, 1, 2, new DateTime(2006, 2, 3));
            Pay(b, 1000, 1, 2, new DateTime(2006, 2, 1));
            // The other student has no school set. Its 1000 receipt and 60 payout (kmstatus 0)
            // only count when all schools are chosen.
            Pay(b, 60, 2, 0, new DateTime(2006, 2, 1));

            WebSession web = WebSession.LoggedIn();
            web.Get("financestat.aspx");
            web.Submit("btnSearch", WebSession.Form("txtStartDate", "2006-02-01", "txtEndDate", "2006-02-02", "ddlschool", schoolid.ToString()));
            // By the expected cells, kmstatus 2 sums into the 科目二 row as received 250 and paid 40.
            // Nothing is in range for the 学费 row.
            Assert.Contains("<td>科目二</td><td>250</td><td>40</td>", web.Html);
            Assert.Contains("<td>学费</td><td>0</td><td>0</td>", web.Html);
            // The dates are not resent: they come from the inputs of the page the first search
            // returned. With school 0, km2 received becomes 250 + 1000 = 1250, and the 学费 row
            // shows the 60 payout.
            web.Submit("btnSearch", WebSession.Form("ddlschool", "0"));
            Assert.Contains("<td>科目二</td><td>1250</td><td>40</td>", web.Html);
            Assert.Contains("<td>学费</td><td>0</td><td>60</td>", web.Html);
        }
    }
}
