/*
 * Lists exam records that await a third-subject result and lets a user with score permission mark
 * them passed or failed, one row at a time or in bulk. LoadPageData builds a SQL filter from the
 * keyword and date boxes, fetches one page of 100 rows and sets up the pager. Every search, page
 * change and row command calls it again, so the grid follows the current filter. A pass sets the
 * score to 1, and a fail or cancel sets the date to 0; either change drops the row from the
 * filter, so handled rows vanish from the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;
using System.Collections.Generic;

namespace SelriTor.DrivingSchool.WebClient
{
    /// <summary>
    /// examscore3 的摘要说明。
    /// </summary>
    public class examscore3 : PageBase
    {
        // Declare controls here.
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txtKw;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.DataGrid dgStudents;
        protected Wuqi.Webdiyer.AspNetPager pager;
        protected System.Web.UI.WebControls.CheckBox chkSelectAll;
        protected System.Web.UI.WebControls.Button btnBatchPass;
        protected System.Web.UI.WebControls.Button btnBatchNotPass;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Must be Login
            Security.NotLoginRedirect();

            // Check Is Authority
            if (CurrentLoginMember != null)
            {
                // The check is skipped when CurrentLoginMember is null. A member without
                // ScoreManage is sent to tips.aspx with the message in the query string, and the
                // redirect ends the response.
                if (!CurrentLoginMember.Permission.ScoreManage)
                {
                    Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有录入成绩的操作权限！"));
                }
            }


            // How to Judge the Page is LoadByClick
            if (!Page.IsPostBack)
            {
                // Call the Method to Load Control Data

                //Data From DataBase

                LoadSearchAreaData();
                // This runs only on first load; on postbacks the handlers below rebind the grid.
                LoadPageData();
            }
        }

        /// <summary>
        /// Load the Search Control Data...
        /// </summary>
        private void LoadSearchAreaData()
        {
            // Both date boxes open the WdatePicker client script when clicked.
            txtStartDate.Attributes.Add("onclick", "WdatePicker()");
            txtEndDate.Attributes.Add("onclick", "WdatePicker()");
        }


        // Load Page Controler data
        private void LoadPageData()
        {
            // Keeps rows with a nonzero km3date whose km3score is not 1, which is the value
            // written for a pass below.
            string where = " and km3date!=0 and km3score!=1 ";
            string kw = txtKw.Text.Trim();
            // Single quotes are doubled so the keyword stays inside its quoted LIKE pattern.
            if (kw != string.Empty)
            {
                where += string.Format(" and studentname like '%{0}%' ", kw.Replace("'", "''"));
            }

            string startDate = txtStartDate.Text.Trim();
            string endDate = txtEndDate.Text.Trim();
            DateTime date;
            // A day that fails to parse is treated as not entered, so a bad start date with a good
            // end date filters on the end date only.
            if (!DateTime.TryParse(startDate + " 0:00:00", out date)) startDate = string.Empty;
            // Appending 23:59:59 makes the whole end day count, and 0:00:00 does the same for the
            // start day. Both are turned into timestamps by Utils.DateToTimestamp before being
            // compared with km3date.
            if (!DateTime.TryParse(endDate + " 23:59:59", out date)) endDate = string.Empty;
            if (startDate != string.Empty && endDate != string.Empty)
            {
                where += string.Format(" and km3date >= {0} and km3date <= {1} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")), Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }
            else
            {
                if (startDate != string.Empty)
                {
                    where += string.Format(" and km3date >= {0} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")));
                }
                else
                {
                    if (endDate != string.Empty)
                    {
                        where += string.Format(" and km3date <= {0} ", Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
                    }
                }
            }

            int pageSize = 100;

            // Get the Exsiting Page Index
            int pageIndex = pager.CurrentPageIndex;

            int recordCount = 0;
            // recordCount receives the total number of matching rows, which sizes the pager below.
            dgStudents.DataSource = ExamFactory.GetListByPaging(where, pageIndex, pageSize, out recordCount);
            dgStudents.DataBind();

            // Set the pager Control
            pager.RecordCount = recordCount;
            pager.PageSize = pageSize;
            // The info text is built after RecordCount and PageSize are set, so PageCount matches
            // this query; for example, 250 records at 100 per page show 3 pages.
            pager.CustomInfoText = "记录总数：<font color='blue'><b>" + pager.RecordCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 总页数：<font color='blue'><b>" + pager.PageCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 每页：<font color='blue'><b>" + pageSize.ToString() + "</b></font>";
            pager.CustomInfoText += " 当前页：<font color='red'><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";

            // Set the Java Script 
            chkSelectAll.Attributes.Add("onclick", "javascript:SelectAll(this);");
            // Both batch buttons run the CheckDeleteHandle client script first, and the submit is
            // cancelled when it returns false.
            btnBatchPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            btnBatchNotPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            // The select-all box is cleared on each rebind so it does not stay ticked over a fresh
            // set of rows.
            chkSelectAll.Checked = false;
        }

        // Handle the Data Grid ItemCommand Event
        protected void dgStudents_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // Header, footer and pager rows are ignored; the row's record id comes from DataKeys
            // at the item's index.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                if (e.CommandArgument.ToString() == "pass")
                {
                    int id = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> list = new List<int>();
                    list.Add(id);
                    // A pass writes score 1 and calls BatchUpdateKM3Times for the record. The grid
                    // then reloads, and the row no longer matches the filter.
                    ExamFactory.BatchUpdateKM3Score(1, list);
                    ExamFactory.BatchUpdateKM3Times(list);
                    LoadPageData();
                }
                else
                {
                    if (e.CommandArgument.ToString() == "notpass")
                    {
                        int id = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                        List<int> list = new List<int>();
                        list.Add(id);
                        ExamFactory.BatchUpdateKM3Score(2, list);
                        ExamFactory.BatchUpdateKM3Times(list);
                        // A fail writes score 2 and also resets km3date to 0, so the row leaves
                        // the list.
                        ExamFactory.BatchUpdateKM3Date(0, list);
                        LoadPageData();
                    }
                    else
                    {
                        // Cancel only resets km3date to 0 and leaves the score and times as they
                        // were.
                        if (e.CommandArgument.ToString() == "cancel")
                        {
                            int id = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                            List<int> list = new List<int>();
                            list.Add(id);
                            ExamFactory.BatchUpdateKM3Date(0, list);
                            LoadPageData();
                        }
                    }
                }
            }
        }

        // Mouse Auto Stop when onMouseOver the DataGrid
        protected void dgStudents_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Data rows get hover handlers that switch their CSS class.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }


        /// <summary>
        /// Maps a stored score to display text: 0 is none, 1 is pass and 2 is fail; any other value
        /// gives an empty string.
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
            // Collects the DataKeys id of each row whose chkIsSelect box is ticked; rows without
            // that control are skipped.
            List<int> list = new List<int>();
            DataGridItemCollection items = dgStudents.Items;
            foreach (DataGridItem item in items)
            {
                CheckBox chkIsSelect = item.FindControl("chkIsSelect") as CheckBox;
                if (chkIsSelect != null)
                {
                    if (chkIsSelect.Checked)
                    {
                        int id = Convert.ToInt32(dgStudents.DataKeys[item.ItemIndex]);
                        list.Add(id);
                    }
                }
            }

            ExamFactory.BatchUpdateKM3Score(1, list);
            ExamFactory.BatchUpdateKM3Times(list);
            // The alert reloads examscore3.aspx instead of rebinding here, so the search and page
            // position are not kept.
            ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目三成绩批量提交成功！');window.location.href='examscore3.aspx';</script>");
        }

        protected void btnBatchNotPass_Click(object sender, EventArgs e)
        {
            List<int> list = new List<int>();
            DataGridItemCollection items = dgStudents.Items;
            foreach (DataGridItem item in items)
            {
                CheckBox chkIsSelect = item.FindControl("chkIsSelect") as CheckBox;
                if (chkIsSelect != null)
                {
                    if (chkIsSelect.Checked)
                    {
                        int id = Convert.ToInt32(dgStudents.DataKeys[item.ItemIndex]);
                        list.Add(id);
                    }
                }
            }

            // Uses the same row collection as the pass handler, then resets the date, writes score
            // 2 and updates the times, matching the single-row fail.
            ExamFactory.BatchUpdateKM3Date(0, list);
            ExamFactory.BatchUpdateKM3Score(2, list);
            ExamFactory.BatchUpdateKM3Times(list);
            ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目三成绩批量提交成功！');window.location.href='examscore3.aspx';</script>");
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // A new search starts from the first page.
            pager.CurrentPageIndex = 1;
            LoadPageData();
        }

        protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // Stores the requested page before calling LoadPageData, which reads CurrentPageIndex.
            pager.CurrentPageIndex = e.NewPageIndex;
            LoadPageData();
        }
    }
}
