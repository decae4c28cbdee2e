/*
 * Records subject-one results for students who have a subject-one date and have not passed
 * (km1date!=0 and km1score!=1). Rows can be marked one at a time through grid commands or in bulk
 * with two buttons. As ScoreStatus shows, the score codes are 0 none, 1 pass and 2 fail. A pass
 * keeps the date, so the row leaves this list and fits the km2 stage rule on examkm1.aspx. A fail
 * or a cancel sets km1date back to 0, which the km1 filter there selects again.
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
    public partial class examscore : SelriTor.DrivingSchool.Core.PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();
            if (CurrentLoginMember != null && CurrentLoginMember.Permission.ScoreManage == false)
            {
                Response.Redirect("tips.aspx?tips=" + Server.UrlEncode(@"您没有录入成绩的操作权限！"));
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
            string sqlwhere = " and km1date!=0 and km1score!=1 ";
            string kw = txtKw.Text.Trim();
            if (kw != string.Empty)
            {
                // Only the student name is searched, with single quotes doubled.
                sqlwhere += string.Format(" and studentname like '%{0}%' ", kw.Replace("'", "''"));
            }

            string startDate = txtStartDate.Text.Trim();
            string endDate = txtEndDate.Text.Trim();
            DateTime date;
            // A date that does not parse with its time appended is dropped, so the DateTime.Parse
            // calls below do not throw. Kept dates become timestamps compared with km1date. For
            // example, a start and end both on day D cover D 0:00:00 through D 23:59:59.
            if (!DateTime.TryParse(startDate + " 0:00:00", out date)) startDate = string.Empty;
            if (!DateTime.TryParse(endDate + " 23:59:59", out date)) endDate = string.Empty;
            if (startDate != string.Empty && endDate != string.Empty)
            {
                sqlwhere += string.Format(" and km1date >= {0} and km1date <= {1} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")), Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }
            else if (startDate != string.Empty)
            {
                sqlwhere += string.Format(" and km1date >= {0} ", Utils.DateToTimestamp(DateTime.Parse(startDate + " 0:00:00")));
            }
            else if (endDate != string.Empty)
            {
                sqlwhere += string.Format(" and km1date <= {0} ", Utils.DateToTimestamp(DateTime.Parse(endDate + " 23:59:59")));
            }

            // This page shows 100 rows per page, against 1000 on the booking pages.
            int pagesize = 100;
            int pageindex = pager.CurrentPageIndex;
            int recordCount = 0;
            dgStudents.DataSource = ExamFactory.GetListByPaging(sqlwhere, pageindex, pagesize, out recordCount);
            dgStudents.DataBind();

            pager.RecordCount = recordCount;
            pager.PageSize = pagesize;
            pager.CustomInfoText = "记录总数：<font color='blue'><b>" + pager.RecordCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 总页数：<font color='blue'><b>" + pager.PageCount.ToString() + "</b></font>";
            pager.CustomInfoText += " 每页：<font color='blue'><b>" + pagesize.ToString() + "</b></font>";
            pager.CustomInfoText += " 当前页：<font color='red'><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";

            chkSelectAll.Attributes.Add("onclick", "javascript:SelectAll(this);");
            btnBatchPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            btnBatchNotPass.Attributes.Add("onclick", "return CheckDeleteHandle(this);");

            chkSelectAll.Checked = false;
        }

        protected void dgStudents_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            // Other row types are ignored, and the command argument picks the action for that
            // row's key.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                if (e.CommandArgument.ToString() == "pass")
                {
                    int id = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> ids = new List<int>();
                    ids.Add(id);
                    // A pass sets score 1 and calls BatchUpdateKM1Times but keeps km1date, so the
                    // row leaves this list when it rebinds.
                    ExamFactory.BatchUpdateKM1Score(1, ids);
                    ExamFactory.BatchUpdateKM1Times(ids);
                    LoadPageData();
                }
                else if (e.CommandArgument.ToString() == "notpass")
                {
                    int id = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> ids = new List<int>();
                    ids.Add(id);
                    // A fail sets score 2, calls BatchUpdateKM1Times and clears the date, so the
                    // student must be booked again.
                    ExamFactory.BatchUpdateKM1Score(2, ids);
                    ExamFactory.BatchUpdateKM1Times(ids);
                    ExamFactory.BatchUpdateKM1Date(0, ids);
                    LoadPageData();
                }
                else if (e.CommandArgument.ToString() == "cancel")
                {
                    int id = Convert.ToInt32(dgStudents.DataKeys[e.Item.ItemIndex]);
                    List<int> ids = new List<int>();
                    ids.Add(id);
                    // A cancel only clears the date and leaves the score and the times call alone.
                    ExamFactory.BatchUpdateKM1Date(0, ids);
                    LoadPageData();
                }
            }
        }

        protected void dgStudents_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }

        protected void btnBatchPass_Click(object sender, EventArgs e)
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

            // The batch handlers do not rebind. The script's navigation to examscore1.aspx reloads
            // the page as a fresh request.
            ExamFactory.BatchUpdateKM1Score(1, ids);
            ExamFactory.BatchUpdateKM1Times(ids);
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目一成绩批量提交成功！');window.location.href='examscore1.aspx';</script>");
        }

        protected void btnBatchNotPass_Click(object sender, EventArgs e)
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

            // These are the same three updates as a single-row fail, applied to every checked id.
            ExamFactory.BatchUpdateKM1Date(0, ids);
            ExamFactory.BatchUpdateKM1Score(2, ids);
            ExamFactory.BatchUpdateKM1Times(ids);
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('科目一成绩批量提交成功！');window.location.href='examscore1.aspx';</script>");
        }

        protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            pager.CurrentPageIndex = e.NewPageIndex;
            LoadPageData();
        }

        /// <summary>
        /// Maps the stored code to display text, and any value other than 0, 1 or 2 gives an empty
        /// string.
        /// </summary>
        public string ScoreStatus(int score)
        {
            if (score == 0) return "无";
            if (score == 1) return "及格";
            if (score == 2) return "不及格";
            return string.Empty;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The search goes back to page 1 because new filters can shrink the result.
            pager.CurrentPageIndex = 1;
            LoadPageData();
        }
    }
}
