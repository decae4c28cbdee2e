/*
 * Lists students whose subject-two exam has a date recorded but no pass score, 100 per page,
 * filtered by name keyword and exam date range. Staff can mark each student, or a checked batch of
 * students, as passed or failed, and can cancel a single row. Page_Load checks login and the
 * ScoreManage permission. LoadPageData then builds a SQL where-fragment, fetches one page through
 * ExamFactory.GetListByPaging and refreshes the pager text. Row commands and batch buttons write
 * the score, exam count and date through ExamFactory's batch methods. Single-row actions rebind
 * the grid directly, while batch actions reload by sending the browser back to the page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public class examscore2 : PageBase
    {
        protected HtmlForm Form1;
        protected TextBox txtKw;
        protected TextBox txtStartDate;
        protected TextBox txtEndDate;
        protected Button btnSearch;
        protected DataGrid dgStudents;
        /// <summary>
        /// The pager is the only holder of the page index: LoadPageData reads CurrentPageIndex and
        /// writes RecordCount and PageSize back.
        /// </summary>
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected CheckBox chkSelectAll;
        protected Button btnBatchPass;
        protected Button btnBatchNotPass;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These checks run on every request, postbacks included, so a user without ScoreManage
            // cannot fire grid or batch events either. Response.Redirect ends the response, so
            // nothing after it runs.
            Security.NotLoginRedirect();
            if (this.CurrentLoginMember != null)
            {
                if (!this.CurrentLoginMember.Permission.ScoreManage)
                {
                    Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有录入成绩的操作权限！"));
                }
            }

            if (!Page.IsPostBack)
            {
                this.LoadSearchAreaData();
                this.LoadPageData();
            }
        }

        private void LoadSearchAreaData()
        {
            // Attaches the client-side WdatePicker calendar to both date boxes.
            this.txtStartDate.Attributes.Add("onclick", "WdatePicker()");
            this.txtEndDate.Attributes.Add("onclick", "WdatePicker()");
        }

        #region 加载数据
        private void LoadPageData()
        {
            // The base filter keeps only students with a nonzero km2date and a km2score other than
            // 1. Once a row is passed (score 1) or has its date reset to 0, it drops out of this
            // list.
            string sqlWhere = " and km2date!=0 and km2score!=1 ";
            string kw = this.txtKw.Text.Trim();
            if (kw != string.Empty)
            {
                // Single quotes are doubled, so a keyword a'b becomes a''b inside the LIKE
                // literal. The match is a substring match on studentname.
                sqlWhere += string.Format(" and studentname like '%{0}%' ", kw.Replace("'", "''"));
            }

            string startDate = this.txtStartDate.Text.Trim();
            string endDate = this.txtEndDate.Text.Trim();
            DateTime date;
            // Each bound is validated by parsing it with its time of day appended. An unparseable
            // bound is blanked and left out of the filter, so bad input widens the search instead
            // of failing.
            if (!DateTime.TryParse(startDate + " 0:00:00", out date)) startDate = string.Empty;
            if (!DateTime.TryParse(endDate + " 23:59:59", out date)) endDate = string.Empty;
            if (startDate != string.Empty && endDate != string.Empty)
            {
                // The start is taken from 0:00:00 and the end up to 23:59:59, so both days are
                // covered whole. Both are converted with Utils.DateToTimestamp because km2date is
                // compared as an unquoted number.
                sqlWhere += string.Format(" and km2date >= {0} and km2date <= {1} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")), Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }
            else if (startDate != string.Empty)
            {
                sqlWhere += string.Format(" and km2date >= {0} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")));
            }
            else if (endDate != string.Empty)
            {
                sqlWhere += string.Format(" and km2date <= {0} ", Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }

            // The page size is fixed at 100. GetListByPaging returns the requested page and
            // reports the total number of matching rows through recordCount.
            int pageSize = 100;
            int pageIndex = this.pager.CurrentPageIndex;
            int recordCount = 0;

            this.dgStudents.DataSource = ExamFactory.GetListByPaging(sqlWhere, pageIndex, pageSize, out recordCount);
            this.dgStudents.DataBind();

            // RecordCount and PageSize are assigned before PageCount is read below, so the info
            // text reflects this query's totals.
            this.pager.RecordCount = recordCount;
            this.pager.PageSize = pageSize;
            this.pager.CustomInfoText = "记录总数：<font color='blue'><b>" + this.pager.RecordCount.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 总页数：<font color='blue'><b>" + this.pager.PageCount.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 每页：<font color='blue'><b>" + pageSize.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 当前页：<font color='red'><b>" + this.pager.CurrentPageIndex.ToString() + "</b></font>";

            // Client handlers are re-attached on every data load. The select-all box is cleared
            // because the rows just bound carry no selection.
            this.chkSelectAll.Attributes.Add("onclick", "javascript:SelectAll(this);");

            this.btnBatchPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            this.btnBatchNotPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");

            this.chkSelectAll.Checked = false;
        }

        #endregion

        protected void dgStudents_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            // Only data rows carry commands; header, footer and pager rows are ignored.
            // CommandArgument picks the action.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Pass writes score 1 and then refreshes that student's exam count. The reloaded
                // list no longer shows the row because the filter excludes score 1.
                if (e.CommandArgument.ToString() == "pass")
                {
                    int id = System.Convert.ToInt32(this.dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> studentIdList = new List<int>();
                    studentIdList.Add( id );
                    ExamFactory.BatchUpdateKM2Score(1, studentIdList);

                    //保存成绩后刷新考试次数数据
                    ExamFactory.BatchUpdateKM2Times(studentIdList);

                    this.LoadPageData();
                }
                else if (e.CommandArgument.ToString() == "notpass")
                {
                    // Fail writes score 2, refreshes the exam count, then resets km2date to 0.
                    // This also removes the row from the list, since the filter requires a nonzero
                    // date.
                    int id = System.Convert.ToInt32(this.dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> studentIdList = new List<int>();
                    studentIdList.Add(id);
                    ExamFactory.BatchUpdateKM2Score(2, studentIdList);

                    //保存成绩后刷新考试次数数据
                    ExamFactory.BatchUpdateKM2Times(studentIdList);

                    ExamFactory.BatchUpdateKM2Date(0, studentIdList);

                    this.LoadPageData();
                }
                else if (e.CommandArgument.ToString() == "cancel")
                {
                    // Cancel only resets km2date to 0 and leaves the score and count untouched.
                    // The row leaves the list because of the date filter.
                    int id = System.Convert.ToInt32(this.dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> studentIdList = new List<int>();
                    studentIdList.Add(id);
                    ExamFactory.BatchUpdateKM2Date(0, studentIdList);

                    this.LoadPageData();
                }
            }
        }

        protected void dgStudents_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            // Row hover highlighting is attached whenever rows are created, including rebuilds on
            // postback, for data and edit rows only.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }

        /// <summary>
        /// Maps the stored score code to its label: 0 none, 1 pass, 2 fail. Any other value yields
        /// an empty string.
        /// </summary>
        public string ScoreStatus(int score)
        {
            if (score == 0)
                return "无";
            else if (score == 1)
                return "及格";
            else if (score == 2)
                return "不及格";
            return string.Empty;
        }

        protected void btnSearch_Click(object sender, System.EventArgs e)
        {
            // A new search restarts at page 1, so an earlier page index cannot point past the new
            // result set.
            this.pager.CurrentPageIndex = 1;
            this.LoadPageData();
        }

        protected void btnBatchPass_Click(object sender, System.EventArgs e)
        {
            // Collects the data key of every row whose chkIsSelect box is ticked. With nothing
            // ticked, an empty list is still passed to the ExamFactory calls.
            List<int> sidList = new List<int>();
            DataGridItemCollection dataGridItems = this.dgStudents.Items;
            foreach (DataGridItem item in dataGridItems)
            {
                CheckBox chkIsSelect = (item.FindControl("chkIsSelect") as CheckBox);
                if (chkIsSelect != null && chkIsSelect.Checked == true)
                {
                    sidList.Add(System.Convert.ToInt32(this.dgStudents.DataKeys[item.ItemIndex]));
                }
            }

            ExamFactory.BatchUpdateKM2Score(1, sidList);
            ExamFactory.BatchUpdateKM2Times(sidList);

            // No rebind happens here. The startup script shows a confirmation alert and navigates
            // to examscore2.aspx, so the list is rebuilt by a fresh GET with default filters and
            // page 1.
            Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目二成绩批量提交成功！');window.location.href='examscore2.aspx';</script>");
        }

        protected void btnBatchNotPass_Click(object sender, System.EventArgs e)
        {
            List<int> sidList = new List<int>();
            DataGridItemCollection dataGridItems = this.dgStudents.Items;
            foreach (DataGridItem item in dataGridItems)
            {
                CheckBox chkIsSelect = (item.FindControl("chkIsSelect") as CheckBox);
                if (chkIsSelect != null && chkIsSelect.Checked == true)
                {
                    sidList.Add(System.Convert.ToInt32(this.dgStudents.DataKeys[item.ItemIndex]));
                }
            }

            // The selection is the same as in the pass batch, but here km2date is reset to 0
            // before score 2 and the exam count refresh are written.
            ExamFactory.BatchUpdateKM2Date(0, sidList);
            ExamFactory.BatchUpdateKM2Score(2, sidList);
            ExamFactory.BatchUpdateKM2Times(sidList);

            Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目二成绩批量提交成功！');window.location.href='examscore2.aspx';</script>");
        }

        #region AspNetPager事件
        protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // The requested page is stored before LoadPageData reads CurrentPageIndex; the current
            // search box values are reused.
            this.pager.CurrentPageIndex = e.NewPageIndex;
            this.LoadPageData();
        }
        #endregion
    }
}
