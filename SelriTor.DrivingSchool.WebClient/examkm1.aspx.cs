/*
 * Books exam dates for one of four subjects, chosen by the km query string (km1 to km4), for
 * students with ispostto=1. LoadPageData builds a SQL where-fragment from the subject stage and
 * from the keyword, sign-up date, school and city-area filters, then binds the pager's current
 * page. The batch button writes the date in txtkmdate into the checked students' date column for
 * that subject through ExamFactory. For subjects three and four, CheckIsCanKM must first clear
 * every checked student; otherwise nothing is booked and the debtors are listed. After a booking
 * the page reloads itself with the same km.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public partial class examkm1 : SelriTor.DrivingSchool.Core.PageBase
    {
        /// <summary>
        /// The value is read from the query string on each access, so postbacks and the reload
        /// after booking rely on km staying in the URL.
        /// </summary>
        private string KMStatus
        {
            get
            {
                return DSRequest.GetQueryString("km");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();
            if (CurrentLoginMember != null && CurrentLoginMember.Permission.ExamManage == false)
            {
                Response.Redirect("tips.aspx?tips=" + Server.UrlEncode(@"您没有考试预约的操作权限！"));
            }

            if (!Page.IsPostBack)
            {
                LoadSearchAreaData();
                LoadPageData();
            }
        }

        private void LoadSearchAreaData()
        {
            txtStartDate.Attributes.Add("onclick", "WdatePicker()");
            txtEndDate.Attributes.Add("onclick", "WdatePicker()");
            txtkmdate.Attributes.Add("onclick", "WdatePicker()");
            // The booking date defaults to today as yyyy-MM-dd, which DateTime.Parse reads back in
            // btnBatchPost_Click.
            txtkmdate.Text = DateTime.Now.ToString("yyyy-MM-dd");

            ddlschool.DataSource = SchoolFactory.GetAll();
            ddlschool.DataBind();
            // The first item has an empty value, which LoadPageData treats as no school filter.
            ddlschool.Items.Insert(0, new ListItem("分校",""));

            // An unknown km leaves the title as the markup sets it.
            switch (this.KMStatus)
            { 
                case "km1":
                    ltlKMTitle.Text = "科目一考试预约";
                    break;
                case "km2":
                    ltlKMTitle.Text = "科目二考试预约";
                    break;
                case "km3":
                    ltlKMTitle.Text = "科目三考试预约";
                    break;
                case "km4":
                    ltlKMTitle.Text = "科目四考试预约";
                    break;
            }
        }

        private void LoadPageData()
        {
            string sqlwhere = " and ispostto=1 ";

            // Each stage needs every earlier subject date above 0 and its own date still 0, so a
            // student matches at most one stage. For example, km1date>0 with km2date=0 matches
            // only km2. An unknown km adds no stage filter.
            switch (this.KMStatus)
            {
                case "km1":
                    sqlwhere += " and studentid in (select studentid from Exams where km1date=0) ";
                    break;
                case "km2":
                    sqlwhere += " and studentid in (select studentid from Exams where km1date>0 and km2date=0) ";
                    break;
                case "km3":
                    sqlwhere += " and studentid in (select studentid from Exams where km1date>0 and km2date>0 and km3date=0) ";
                    break;
                case "km4":
                    sqlwhere += " and studentid in (select studentid from Exams where km1date>0 and km2date>0 and km3date>0 and km4date=0) ";
                    break;
            }

            // Single quotes are doubled so the typed text stays inside the quoted SQL literal. The
            // keyword is matched as a substring of the student number, name or pin.
            string kw = txtKw.Text.Trim().Replace("'", "''");
            if (kw != string.Empty)
            {
                sqlwhere += string.Format(" and (studentno like '%{0}%' or studentname like '%{0}%' or studentpin like '%{0}%') ", kw);
            }

            string startDate = txtStartDate.Text.Trim().Replace("'", "''");
            string endDate = txtEndDate.Text.Trim().Replace("'", "''");
            // Date texts go in as typed, with a day-start or day-end time appended. For example,
            // start A and end B give signupdate >= 'A 0:00:00' and signupdate <= 'B 23:59:59'.
            // Either bound alone gives a one-sided filter.
            if (startDate != string.Empty && endDate != string.Empty)
            {
                sqlwhere += string.Format(" and signupdate >= '{0} 0:00:00' and signupdate <= '{1} 23:59:59' ", startDate, endDate);
            }
            else if (startDate != string.Empty)
            {
                sqlwhere += string.Format(" and signupdate >= '{0} 0:00:00' ", startDate);
            }
            else if (endDate != string.Empty)
            {
                sqlwhere += string.Format(" and signupdate <= '{0} 23:59:59' ", endDate);
            }

            string schoolid = ddlschool.SelectedValue;
            string cityarea = ddlcityarea.SelectedValue.Replace("'", "''");

            if (schoolid != string.Empty)
            {
                int schoolidValue;
                // A school value that does not parse as an int adds no school filter.
                if (int.TryParse(schoolid, out schoolidValue))
                {
                    sqlwhere += string.Format(" and schoolid={0} ", schoolidValue);
                }
            }
            if (cityarea != string.Empty)
            {
                sqlwhere += string.Format(" and cityarea='{0}' ", cityarea);
            }

            // btnSearch_Click and pager_PageChanged set the pager's page before calling here.
            int pagesize = 1000;
            int pageindex = pager.CurrentPageIndex;
            int recordCount = 0;
            dgStudents.DataSource = StudentFactory.GetListByPaging(sqlwhere, pageindex, pagesize, ref recordCount);
            dgStudents.DataBind();

            // RecordCount and PageSize are set first because the summary text reads PageCount
            // next.
            pager.RecordCount = recordCount;
            pager.PageSize = pagesize;
            pager.CustomInfoText = "记录总数：<font color='blue'><b>" + pager.RecordCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 总页数：<font color='blue'><b>" + pager.PageCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 每页：<font color='blue'><b>" + pagesize.ToString() + "</b></font>";
            pager.CustomInfoText += " 当前页：<font color='red'><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";

            chkSelectAll.Attributes.Add("onclick", "javascript:SelectAll(this);");
            btnBatchPost.Attributes.Add("onclick", "return CheckDeleteHandle(this);");

            chkSelectAll.Checked = false;
        }

        protected void dgStudents_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            
        }

        protected void dgStudents_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            pager.CurrentPageIndex = 1;
            LoadPageData();
        }

        protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            pager.CurrentPageIndex = e.NewPageIndex;
            LoadPageData();
        }

        public string GetSchoolName(object schoolid)
        {
            try
            {
                int id = int.Parse(schoolid.ToString());
                SchoolInfo info = SchoolFactory.GetById(id);
                if (info != null) return info.schoolname;
            }
            catch
            {
            }

            return string.Empty;
        }

        protected void btnBatchPost_Click(object sender, EventArgs e)
        {
            List<int> ids = new List<int>();
            DataGridItemCollection colls = dgStudents.Items;
            foreach (DataGridItem item in colls)
            {
                CheckBox chk = item.FindControl("chkIsSelect") as CheckBox;
                if (chk != null && chk.Checked == true)
                {
                    ids.Add(Convert.ToInt32(dgStudents.DataKeys[item.ItemIndex]));
                }
            }

            // isOk stays true for km1, km2 and any other km value. Only the debt check for km3 and
            // km4 can clear it.
            bool isOk = true;
            // DateTime.Parse throws if txtkmdate is empty or not a date. The chosen day is stored
            // as a timestamp, and once set above 0 it moves the students out of this stage's list.
            int kmdate = Utils.DateToTimestamp(DateTime.Parse(txtkmdate.Text.Trim()));

            string tips = string.Empty;

            if (this.KMStatus == "km1")
            {
                ExamFactory.BatchUpdateKM1Date(kmdate, ids);
                tips = "科目一批量预约成功!";
            }
            else if (this.KMStatus == "km2")
            {
                ExamFactory.BatchUpdateKM2Date(kmdate, ids);
                tips = "科目二批量预约成功!";
            }
            else if (this.KMStatus == "km3")
            {
                // One student in debt blocks the whole batch.
                isOk = CheckIsCanKM(ids);
                if (isOk)
                {
                    ExamFactory.BatchUpdateKM3Date(kmdate, ids);
                    tips = "科目三批量预约成功!";
                }
            }
            else if (this.KMStatus == "km4")
            {
                isOk = CheckIsCanKM(ids);
                if (isOk)
                {
                    ExamFactory.BatchUpdateKM4Date(kmdate, ids);
                    tips = "科目四批量预约成功!";
                }
            }

            // On failure no script is registered, so the page stays as it is and lblYuYueTips
            // lists the debtors.
            if (isOk)
            {
                // After the alert the script navigates to this page with the same km. That is a
                // fresh request, which rebinds the grid.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('" + tips + "！');window.location.href='examkm1.aspx?km=" + Server.UrlEncode(this.KMStatus) + "';</script>");
            }
        }

        /// <summary>
        /// Returns true only when no id is found owing; an empty list returns true. An id with no
        /// FinancePayFactory.Get(id, 1) record counts as owing. An id with a record owes when
        /// xfdebt, km1debt or km2debt is nonzero. Each owing student's name is appended with a
        /// trailing comma and the result is HTML-encoded into lblYuYueTips. For example, owing
        /// students A and B give "A,B," and false. An owing id whose student lookup returns null
        /// adds no name, so it does not cause false.
        /// </summary>
        private bool CheckIsCanKM(List<int> ids)
        {
            StringBuilder tips = new StringBuilder();

            foreach (int id in ids)
            {
                var info = FinancePayFactory.Get(id, 1);
                if (info == null)
                {
                    var studentInfo = StudentFactory.GetById(id);
                    if (studentInfo != null)
                    {
                        tips.Append(studentInfo.studentname + ",");
                    }
                }
                else
                {
                    if (info.xfdebt != 0 || info.km1debt != 0 || info.km2debt != 0)
                    {
                        var studentInfo = StudentFactory.GetById(info.studentid);
                        if (studentInfo != null)
                        {
                            tips.Append(studentInfo.studentname + ",");
                        }
                    }
                }
            }

            if (tips.ToString() != string.Empty)
            {
                lblYuYueTips.Text = "预约不成功，因如下学员欠费：" + Server.HtmlEncode(tips.ToString());
                return false;
            }

            return true;
        }
    }
}
