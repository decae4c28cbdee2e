/*
 * Exercises the Core factories directly against the test database. It covers students with Chinese
 * names and their exam rows, paging by signup date and by moto licence end, and batch exam
 * updates. It also covers fee records and per-school sums, and member permission round trips.
 * Parallel test runs are turned off for the assembly because all tests write to the same database.
 */
using System;
using System.Collections.Generic;
using SelriTor.DrivingSchool.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelriTor.DrivingSchool.Tests
{
    /// <summary>The Core factories against the database that run.sh test starts fresh.</summary>
    public class FactoryTests
    {
        /// <summary>
        /// Creates a local, non-moto student through SiteStudentTests.Student and returns its id;
        /// schoolid defaults to 0.
        /// </summary>
        private static int NewStudent(string name, DateTime signupdate, int schoolid = 0)
        {
            return SiteStudentTests.Student(name, "本地", false, schoolid, signupdate);
        }

        [Fact]
        public void StudentWithChineseNameReadsBackWithItsExamsRow()
        {
            int id = NewStudent("张小明", new DateTime(2026, 12, 1));
            StudentInfo s = StudentFactory.GetById(id);
            Assert.Equal("张小明", s.studentname);
            Assert.Equal("本地", s.cityarea);
            Assert.Equal(new DateTime(2026, 12, 1), s.signupdate);
            ExamInfo exam = ExamFactory.Get(id);
            Assert.Equal("张小明", exam.studentname);
            // The student's exam row exists right after creation, with km1date still 0.
            Assert.Equal(0, exam.km1date);
        }

        [Fact]
        public void PagingFiltersBySignupDatesAsThePageTypesThemNewestFirst()
        {
            int first = NewStudent("分页甲", new DateTime(2001, 3, 1, 9, 30, 0));
            int second = NewStudent("分页乙", new DateTime(2001, 3, 2, 23, 0, 0));
            NewStudent("分页丙", new DateTime(2001, 3, 3));
            // students.aspx.cs: " and signupdate >= '{0} 0:00:00' and signupdate <= '{1} 23:59:59' "
            string where = string.Format(" and signupdate >= '{0} 0:00:00' and signupdate <= '{1} 23:59:59' ", "2001-3-1", "2001-3-2");
            int total = 0;
            List<StudentInfo> page1 = StudentFactory.GetListByPaging(where, 1, 1, ref total);
            List<StudentInfo> page2 = StudentFactory.GetListByPaging(where, 2, 1, ref total);
            Assert.Equal(2, total);
            // With one row per page, the later student, the higher id, comes first.
            Assert.Equal(second, Assert.Single(page1).studentid);
            Assert.Equal(first, Assert.Single(page2).studentid);
        }

        [Fact]
        public void SysInfoFindsMotoLicencesEndingWithinThirtyDays()
        {
            // Only the licence ending in 10 days passes datediff < 30; the name prefix keeps moto
            // rows from other tests out of the result.
            foreach (int days in new[] { 10, 60 })
            {
                StudentInfo s = StudentFactory.GetById(NewStudent("摩托证" + days, DateTime.Now));
                s.ismoto = true;
                s.motoenddate = DateTime.Now.AddDays(days);
                StudentFactory.Update(s);
            }
            int total = 0;
            List<StudentInfo> list = StudentFactory.GetListByPaging(string.Format(" and ismoto=1 and datediff(day,'{0}',motoenddate) < 30 ", DateTime.Now.ToString()) + " and studentname like '摩托证%'", 1, 50, ref total);
            Assert.Equal("摩托证10", Assert.Single(list).studentname);
        }

        [Fact]
        public void ExamBatchUpdatesChangeOnlyTheGivenStudents()
        {
            int a = NewStudent("考试甲", DateTime.Now), b = NewStudent("考试乙", DateTime.Now), c = NewStudent("考试丙", DateTime.Now);
            List<int> ids = new List<int> { a, b };
            int date = Utils.DateToTimestamp(new DateTime(2002, 5, 6));
            ExamFactory.BatchUpdateKM3Date(date, ids);
            ExamFactory.BatchUpdateKM3Score(2, ids);
            ExamFactory.BatchUpdateKM3Times(ids);
            // a is in both KM3Times calls and is expected at 2.
            ExamFactory.BatchUpdateKM3Times(new List<int> { a });
            int total;
            List<ExamInfo> booked = ExamFactory.GetListByPaging(" and km3date=" + date, 1, 10, out total);
            Assert.Equal(2, total);
            // Only a and b carry this km3date, listed higher id first; c keeps km3date 0.
            Assert.Equal(new[] { b, a }, booked.ConvertAll(e => e.studentid));
            Assert.Equal(2, ExamFactory.Get(a).km3times);
            Assert.Equal(2, ExamFactory.Get(b).km3score);
            Assert.Equal(0, ExamFactory.Get(c).km3date);
        }

        [Fact]
        public void FeesAreKeptAndSummedPerSubjectBetweenTwoWholeDays()
        {
            int schoolid = SiteStudentTests.School("统计分校");
            int inSchool = NewStudent("统计甲", DateTime.Now, schoolid), other = NewStudent("统计乙", DateTime.Now);

            FinancePayInfo pay = new FinancePayInfo();
            pay.studentid = inSchool;
            pay.paystatus = 1;
            FinancePayFactory.Add(pay);
            pay = FinancePayFactory.Get(inSchool, 1);
            pay.km1total = 300;
            pay.km1debt = 100;
            FinancePayFactory.Update(pay);
            Assert.Equal(100, FinancePayFactory.Get(inSchool, 1).km1debt);
            // A lookup with second argument 2 finds nothing, as only the record with 1 was added.
            Assert.Null(FinancePayFactory.Get(inSchool, 2));

            Action<int, int, int, int, DateTime> add = SiteStudentTests.Pay;
            add(inSchool, 200, 1, 1, new DateTime(2003, 1, 1, 8, 0, 0));
            add(inSchool, 50, 1, 1, new DateTime(2003, 1, 2, 23, 59, 0));
            add(inSchool, 30, 2, 0, new DateTime(2003, 1, 2));
            add(other, 1000, 1, 1, new DateTime(2003, 1, 2));
            add(inSchool, 7, 1, 1, new DateTime(2003, 1, 3));
            // Of inSchool's payments matching (1, 1), those on days 1 and 2 are the 200 and the
            // 50; the 30 was added with other arguments and the 7 falls on day 3.
            Assert.Equal(2, FinancePayListFactory.GetAll(inSchool, 1, 1).FindAll(x => x.paydate.Year == 2003 && x.paydate.Day < 3).Count);

            FinanceStatInfo all = FinanceStatFactory.GetPayStat(new DateTime(2003, 1, 1), new DateTime(2003, 1, 2), 0);
            FinanceStatInfo one = FinanceStatFactory.GetPayStat(new DateTime(2003, 1, 1), new DateTime(2003, 1, 2), schoolid);
            // Across all schools the two whole days give 200 + 50 + 1000 = 1250, leaving out the 7
            // on the third day. The one school gives 250, and its 30 lands in xfyifu.
            Assert.Equal(1250, all.km1yishou);
            Assert.Equal(250, one.km1yishou);
            Assert.Equal(30, one.xfyifu);
            Assert.Equal(0, one.xfyishou + one.km1yifu + one.km2yishou + one.km4yifu);
        }

        [Fact]
        public void MemberPermissionsSurviveASave()
        {
            MemberInfo m = new MemberInfo();
            m.Membername = "cashier";
            m.Memberpwd = Utils.MD5("pwd");
            m.Permission.FinanceKm2 = true;
            MemberFactory.AddMember(m);
            m = MemberFactory.GetMemberByMembername("cashier");
            Assert.True(m.Permission.FinanceKm2);
            Assert.False(m.Permission.SchoolManage);

            m.Membername = "cashier2";
            m.Permission.SchoolManage = true;
            m.Permission.FinanceKm2 = false;
            MemberFactory.UpdateMember(m);
            // Renaming through UpdateMember leaves no row under the old name.
            Assert.Null(MemberFactory.GetMemberByMembername("cashier"));
            MemberInfo saved = MemberFactory.GetMemberByMembername("cashier2");
            Assert.True(saved.Permission.SchoolManage);
            Assert.False(saved.Permission.FinanceKm2);
            // The MD5 value set before AddMember comes back unchanged after the update, so the
            // factory stores Memberpwd as given.
            Assert.Equal(Utils.MD5("pwd"), saved.Memberpwd);
        }
    }
}
