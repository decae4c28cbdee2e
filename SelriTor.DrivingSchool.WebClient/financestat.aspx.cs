/*
 * Shows payment statistics for a date range and school picked in the search form.
 * FinanceStatFactory.GetPayStat computes them, and the page markup reads them through StatInfo.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public partial class financestat : SelriTor.DrivingSchool.Core.PageBase
    {
        /// <summary>
        /// The field starts as an empty FinanceStatInfo, so StatInfo holds an object before the
        /// first search.
        /// </summary>
        private FinanceStatInfo _StatInfo = new FinanceStatInfo();
        public FinanceStatInfo StatInfo
        {
            get { return _StatInfo; }
            set { _StatInfo = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();
            if (!Page.IsPostBack)
            {
                LoadSearchAreaData();
            }
        }

        private void LoadSearchAreaData()
        {
            txtStartDate.Attributes.Add("onclick", "WdatePicker()");
            txtEndDate.Attributes.Add("onclick", "WdatePicker()");

            ddlschool.DataSource = SchoolFactory.GetAll();
            ddlschool.DataBind();
            // The value "0" is the all-schools choice and is passed on as schoolid 0.
            ddlschool.Items.Insert(0, new ListItem("所有分校", "0"));
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // DateTime.Parse throws on an empty or invalid date, and int.Parse on the school
            // value, so both dates must be filled before searching.
            DateTime startdate = DateTime.Parse(txtStartDate.Text.Trim());
            DateTime enddate = DateTime.Parse(txtEndDate.Text.Trim());
            int schoolid = int.Parse(ddlschool.SelectedValue);

            StatInfo = FinanceStatFactory.GetPayStat(startdate, enddate, schoolid);
        }
    }
}
