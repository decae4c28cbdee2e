/*
 * Records subject-four exam results. The page lists exam rows that have a subject-four date and
 * are not yet passed, filtered by student name and date range and paged 100 at a time with
 * AspNetPager. Per-row commands and batch buttons change the score, the times count and the date
 * through ExamFactory. Each of these changes makes the row drop out of the list's filter.
 * LoadPageData rebuilds the filter from the current textboxes and pager.CurrentPageIndex on every
 * call, so paging keeps the active search.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public class examscore4 : PageBase
    {
        protected HtmlForm Form1;
        protected TextBox txtKw;
        protected TextBox txtStartDate;
        protected TextBox txtEndDate;
        protected Button btnSearch;
        protected DataGrid dgStudents;
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected CheckBox chkSelectAll;
        protected Button btnBatchPass;
        protected Button btnBatchNotPass;

        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();

            if (CurrentLoginMember != null)
            {
                // Members without ScoreManage are redirected before any data is shown; when there
                // is no member object, the check is skipped.
                if (!CurrentLoginMember.Permission.ScoreManage)
                {
                    this.Response.Redirect("tips.aspx?tips=" + this.Server.UrlEncode("您没有录入成绩的操作权限！"));
                }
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
        }

        private void LoadPageData()
        {
            // km4date!=0 hides rows with no exam date, and km4score!=1 hides rows already marked
            // passed. Marking a pass or clearing the date therefore removes the row from this
            // list.
            string strWhere = " and km4date!=0 and km4score!=1 ";

            string kw = txtKw.Text.Trim();
            if (kw != string.Empty)
            {
                // Single quotes are doubled so the name can sit inside the SQL string literal; the
                // match is a substring match.
                strWhere += string.Format(" and studentname like '%{0}%' ", kw.Replace("'", "''"));
            }

            string startDate, endDate;
            startDate = txtStartDate.Text.Trim();
            endDate = txtEndDate.Text.Trim();
            DateTime date;
            // Each date is checked by appending a time of day. Text that fails to parse is treated
            // as empty, so for example start "abc" with a valid end applies only the upper bound.
            if (!DateTime.TryParse(startDate + " 0:00:00", out date)) startDate = string.Empty;
            if (!DateTime.TryParse(endDate + " 23:59:59", out date)) endDate = string.Empty;
            // The three branches give both bounds, a lower bound only, or an upper bound only. The
            // end uses 23:59:59 so the whole end day is included, and both bounds are compared as
            // timestamps from Utils.DateToTimestamp.
            if ((startDate != string.Empty) && (endDate != string.Empty))
            {
                strWhere += string.Format(" and km4date >= {0} and km4date <= {1} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")), Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }
            else if (startDate != string.Empty)
            {
                strWhere += string.Format(" and km4date >= {0} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")));
            }
            else if (endDate != string.Empty)
            {
                strWhere += string.Format(" and km4date <= {0} ", Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }

            int pageSize = 100;
            // The pager index is 1-based; search resets it to 1.
            int pageIndex = pager.CurrentPageIndex;
            int rows = 0;

            // The out parameter receives the total matching row count, not just this page's count.
            dgStudents.DataSource = ExamFactory.GetListByPaging(strWhere, pageIndex, pageSize, out rows);
            dgStudents.DataBind();

            // RecordCount and PageSize are set after binding so PageCount reflects the current
            // result, e.g. 250 rows at 100 per page gives 3 pages.
            pager.RecordCount = rows;
            pager.PageSize = pageSize;
            pager.CustomInfoText = "记录总数：<font color='blue'><b>" + pager.RecordCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 总页数：<font color='blue'><b>" + pager.PageCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 每页：<font color='blue'><b>" + pageSize.ToString() + "</b></font>";
            pager.CustomInfoText += " 当前页：<font color='red'><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";

            // Select-all toggles the row checkboxes on the client. The batch buttons' onclick
            // returns the confirm handler's result, so a false result stops the postback.
            chkSelectAll.Attributes.Add("onclick", "javascript:SelectAll(this);");
            btnBatchPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            btnBatchNotPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            // The select-all box is cleared on every rebind because the row checkboxes are
            // recreated unchecked.
            chkSelectAll.Checked = false;
        }

        protected void dgStudents_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Pass sets score 1 and updates the times count, which makes the row leave the
                // list through the km4score filter.
                if (e.CommandArgument.ToString() == "pass")
                {
                    int studentid = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> ids = new List<int>();
                    ids.Add(studentid);
                    ExamFactory.BatchUpdateKM4Score(1, ids);
                    ExamFactory.BatchUpdateKM4Times(ids);
                    LoadPageData();
                }
                else if (e.CommandArgument.ToString() == "notpass")
                {
                    // Not-pass sets score 2, updates times, and zeroes the date, so the row leaves
                    // the list through the km4date filter until a new date is set.
                    int studentid = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> ids = new List<int>();
                    ids.Add(studentid);
                    ExamFactory.BatchUpdateKM4Score(2, ids);
                    ExamFactory.BatchUpdateKM4Times(ids);
                    ExamFactory.BatchUpdateKM4Date(0, ids);
                    LoadPageData();
                }
                else if (e.CommandArgument.ToString() == "cancel")
                {
                    // Cancel only zeroes the date and leaves the score and times unchanged.
                    int studentid = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> ids = new List<int>();
                    ids.Add(studentid);
                    ExamFactory.BatchUpdateKM4Date(0, ids);
                    LoadPageData();
                }
            }
        }

        protected void dgStudents_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem
                 || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }

        /// <summary>
        /// Scores 0, 1 and 2 map to their display labels; any other value shows as empty text.
        /// </summary>
        public string ScoreStatus(int score)
        {
            if (score == 0) return "无"; 
            if (score == 1) return "及格"; 
            if (score == 2) return "不及格"; 
            return string.Empty;
        }

        protected void btnBatchPass_Click(object sender, EventArgs e)
        {
            List<int> ids = new List<int>();
            // Only rows on the current page are read, so selections are per page.
            foreach (DataGridItem i in dgStudents.Items)
            {
                CheckBox chk = i.FindControl("chkIsSelect") as CheckBox;
                if (chk != null && chk.Checked)
                {
                    ids.Add(Convert.ToInt32(dgStudents.DataKeys[i.ItemIndex]));
                }
            }

            ExamFactory.BatchUpdateKM4Score(1, ids);//及格
            ExamFactory.BatchUpdateKM4Times(ids);
            // The reload returns to page 1 with an empty search, because the filter lives only in
            // the textboxes.
            Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目四成绩批量提交成功！');window.location.href='examscore4.aspx';</script>");
        }

        protected void btnBatchNotPass_Click(object sender, EventArgs e)
        {
            List<int> ids = new List<int>();
            foreach (DataGridItem i in dgStudents.Items)
            {
                CheckBox chk = i.FindControl("chkIsSelect") as CheckBox;
                if (chk != null && chk.Checked)
                {
                    ids.Add(Convert.ToInt32(dgStudents.DataKeys[i.ItemIndex]));
                }
            }

            // This is the same set of updates as the single-row not-pass command, applied to every
            // checked row.
            ExamFactory.BatchUpdateKM4Date(0, ids);
            ExamFactory.BatchUpdateKM4Score(2, ids);//不及格
            ExamFactory.BatchUpdateKM4Times(ids);
            Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目四成绩批量提交成功！');window.location.href='examscore4.aspx';</script>");
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Going back to page 1 keeps a narrower result from being shown at a page number past
            // its end.
            pager.CurrentPageIndex = 1;
            LoadPageData();
        }

        protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            //当前索引
            pager.CurrentPageIndex = e.NewPageIndex;
            // The rebind reads the search textboxes again, so the filter carries across page
            // changes.
            LoadPageData();
        }
    }
}
