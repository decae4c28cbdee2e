/*
 * Lists students by their ispostto flag and lets a permitted user set or clear that flag in bulk.
 * With no query string it shows students whose ispostto is 0. With t=yes it shows flagged students
 * whose subject-one date is still 0. Each batch button reads the checked rows, passes their keys
 * to StudentFactory.UpdateIsPostTo and rebinds, so changed students drop out of the list being
 * shown.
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
    public partial class cheguansuoshouli : SelriTor.DrivingSchool.Core.PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Login is checked first. The permission check below is skipped when
            // CurrentLoginMember is null. Response.Redirect(string) ends the response, so a user
            // without PostToCheguan never reaches the data load.
            Security.NotLoginRedirect();
            if (CurrentLoginMember != null && CurrentLoginMember.Permission.PostToCheguan == false)
            {
                Response.Redirect("tips.aspx?tips=" + Server.UrlEncode(@"您没有送车管所受理的操作权限！"));
            }

            // Binding happens only on the first request. On postbacks the grid keeps its
            // view-state rows, so the batch handlers can read which boxes were ticked.
            if (!Page.IsPostBack)
            {
                LoadPageData();
            }
        }

        private void LoadPageData()
        {
            // Any t other than "yes" falls back to the unflagged list and its post button.
            string t = DSRequest.GetQueryString("t");
            string sqlwhere = " and ispostto=0 ";
            btnBatchPost.Visible = true;
            btnBatchCancelPost.Visible = false;
            ltlTopTips.Text = "未送车管所受理的学员名单";
            if (t == "yes")
            {
                sqlwhere = " and ispostto=1 and studentid in (select studentid from Exams where km1date=0) ";
                btnBatchPost.Visible = false;
                btnBatchCancelPost.Visible = true;
                ltlTopTips.Text = "已送车管所受理的学员名单";
            }
            // Only page 1, with a size of 1000, is requested; no pager is used on this page.
            int pagesize = 1000;
            int pageindex = 1;
            int recordCount = 0;
            dgStudents.DataSource = StudentFactory.GetListByPaging(sqlwhere, pageindex, pagesize, ref recordCount);
            dgStudents.DataBind();

            chkSelectAll.Attributes.Add("onclick", "javascript:SelectAll(this);");
            // CheckDeleteHandle runs in the browser, and a false return cancels the postback.
            btnBatchPost.Attributes.Add("onclick", "return CheckDeleteHandle(this);");
            chkSelectAll.Checked = false;
        }

        protected void dgStudents_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }

        protected void dgStudents_ItemCommand(object source, DataGridCommandEventArgs e)
        {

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
                    // DataKeys is indexed by the row's ItemIndex, so each id comes from the same
                    // row as its checkbox.
                    ids.Add(Convert.ToInt32(dgStudents.DataKeys[item.ItemIndex]));
                }
            }

            StudentFactory.UpdateIsPostTo(ids, true);
            // Rebinding with the unflagged filter drops the students just set to ispostto=1.
            LoadPageData();
        }

        /// <summary>
        /// Parses the bound schoolid and returns that school's name. A null or non-numeric value, a
        /// failed lookup or a missing school all yield an empty string because the catch swallows
        /// every exception. For example, "7" gives school 7's name and "abc" gives "".
        /// </summary>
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

        protected void btnBatchCancelPost_Click(object sender, EventArgs e)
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

            // Clearing the flag moves these students back to the default ispostto=0 list.
            StudentFactory.UpdateIsPostTo(ids, false);
            LoadPageData();
        }
    }
}
