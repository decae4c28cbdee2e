/*
 * Shows one grid listing up to 1000 students. The query-string value t selects both the heading
 * text and the SQL where-fragment passed to StudentFactory, and every branch keeps the ispostto=0
 * condition. The page checks login first and binds data only on the first request. GetSchoolName
 * turns a school id into its name and returns an empty string on any failure.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public class bodychecktable : PageBase
    {
        protected HtmlForm Form1;
        protected Label lblTopTips;
        protected DataGrid dgStudents;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The login check runs before any data is read.
            Security.NotLoginRedirect();

            // Data loads only on the first GET; postbacks keep the grid's rendered state instead
            // of querying again.
            if (!Page.IsPostBack)
            {
                LoadPageData();
            }
        }

        private void LoadPageData()
        {
            string t = DSRequest.GetQueryString("t");
            // This default filter is used when t is missing, is "bodycheck", or is any
            // unrecognised value. In every case except "bodycheck", the heading keeps its markup
            // text.
            string wheresql = " and ispostto=0 ";
            if (t == "bodycheck")
            {
                lblTopTips.Text = "体检学员名单";
            }
            else if (t == "bd")
            {
                lblTopTips.Text = "本地学员名单";
                wheresql = " and ispostto=0 and cityarea='本地' ";
            }
            else if (t == "wd")
            {
                lblTopTips.Text = "外地学员名单";
                wheresql = " and ispostto=0 and cityarea='外地' ";
            }
            else if (t == "bz")
            {
                lblTopTips.Text = "本增学员名单";
                wheresql = " and ispostto=0 and cityarea='本增' ";
            }
            else if (t == "wz")
            {
                lblTopTips.Text = "外增学员名单";
                wheresql = " and ispostto=0 and cityarea='外增' ";
            }

            int rows = 0;
            // The request always asks for page 1 with size 1000, so at most 1000 students appear
            // and no paging is offered.
            dgStudents.DataSource = StudentFactory.GetListByPaging(wheresql, 1, 1000, ref rows);
            dgStudents.DataBind();
        }

        protected void dgStudents_ItemCommand(object source, DataGridCommandEventArgs e)
        {
           
        }

        /// <summary>
        /// Only data and edit rows get the hover class swap; header and footer rows are left
        /// unstyled.
        /// </summary>
        protected void dgStudents_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem
                || e.Item.ItemType == ListItemType.EditItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }

        public string GetSchoolName(object schoolid)
        {
            // A parse failure, a lookup exception or a missing school all end in an empty string,
            // so a bad id never breaks grid rendering.
            try
            {
                int sid = int.Parse(schoolid.ToString());
                SchoolInfo s = SchoolFactory.GetById(sid);
                if (s != null) return s.schoolname;
            }
            catch { }
            return string.Empty;
        }

        
    }
}
