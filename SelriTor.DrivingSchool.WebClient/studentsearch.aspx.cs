/*
 * A read-only student search with keyword, signup-date, school and city-area filters and paged
 * results from StudentFactory, with no edit or delete actions. Page_Load checks the login, then
 * fills the school dropdown and the first page once. btnSearch_Click and pager_PageChanged set the
 * page index and rerun LoadPageData, which rebuilds the where fragment from the controls each
 * time. Because the controls keep their values in view state, the filters carry over from page to
 * page.
 */
namespace SelriTor.DrivingSchool.WebClient
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SelriTor.DrivingSchool.Core;


	/// <summary>
	/// WEB页面类！
	/// </summary>
	public class studentsearch : PageBase
	{

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox txtKw;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.DropDownList ddlschool;
		protected System.Web.UI.WebControls.DropDownList ddlcityarea;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgStudents;
		protected Wuqi.Webdiyer.AspNetPager pager;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Only a login is needed; no permission flag is checked.
			Security.NotLoginRedirect();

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

			ddlschool.DataSource = SchoolFactory.GetAll();
			ddlschool.DataBind();
			// The empty-valued first item stands for any school and adds no school clause.
			ddlschool.Items.Insert(0, new ListItem("分校", ""));
		}

		private void LoadPageData()
		{
			string where = string.Empty;

			// Quotes are doubled to keep the keyword inside its SQL literal; it matches as a
			// substring of student number, name or pin.
			string kw = txtKw.Text.Trim().Replace("'", "''");
			if (kw != string.Empty)
			{
				where += string.Format(" and (studentno like '%{0}%' or studentname like '%{0}%' or studentpin like '%{0}%') ", kw);
			}

			string date1 = txtStartDate.Text.Trim().Replace("'", "''");
			string date2 = txtEndDate.Text.Trim().Replace("'", "''");
			// Both bounds cover whole days; if the start comes after the end, no row satisfies
			// both and the grid is empty.
			if (date1 != string.Empty && date2 != string.Empty)
			{
				where += string.Format(" and signupdate >= '{0} 0:00:00' and signupdate <= '{1} 23:59:59' ", date1, date2);
			}
			else if (date1 != string.Empty)
			{
				where += string.Format(" and signupdate >= '{0} 0:00:00' ", date1);
			}
			else if (date2 != string.Empty)
			{
				where += string.Format(" and signupdate <= '{0} 23:59:59' ", date2);
			}

			string schoolid = ddlschool.SelectedValue;
			string cityarea = ddlcityarea.SelectedValue.Replace("'", "''");

			int schoolidValue;
			// A school value that does not parse as an integer is dropped rather than added.
			if (schoolid != string.Empty && int.TryParse(schoolid, out schoolidValue))
			{
				where += string.Format(" and schoolid={0} ", schoolidValue);
			}

			// City area must match exactly; an empty selection adds no clause.
			if (cityarea != string.Empty)
			{
				where += string.Format(" and cityarea='{0}' ", cityarea);
			}

			// At 20 rows a page, 41 matching rows make 3 pages, the last holding one row.
			int pagesize = 20;
			int pageindex = pager.CurrentPageIndex;
			int totalRecords = 0;
			// totalRecords is filled by reference with the count of all matching rows, not just
			// this page's rows.
			dgStudents.DataSource = StudentFactory.GetListByPaging(where, pageindex, pagesize, ref totalRecords);
			dgStudents.DataBind();

			pager.RecordCount = totalRecords;
			pager.PageSize = pagesize;
			pager.CustomInfoText = "记录总数：<font color='blue'><b>" + pager.RecordCount.ToString() + "</b></font>";
			pager.CustomInfoText += " 总页数：<font color='blue'><b>" + pager.PageCount.ToString() + "</b></font>";
			pager.CustomInfoText += " 每页：<font color='blue'><b>" + pagesize.ToString() + "</b></font>";
			pager.CustomInfoText += " 当前页：<font color='red'><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";
		}

		#region ItemDataBound & ItemCommand

		protected void dgStudents_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
		}

		protected void dgStudents_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer rows are skipped, so only data rows get the hover class swap.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
				e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
			}
		}
		#endregion

		/// <summary>
		/// Turns a bound school id into its name, and gives an empty string on any parse or lookup
		/// failure or an unknown id.
		/// </summary>
		public string GetSchoolName(object schoolid)
		{
			try
			{
				int _schoolid = int.Parse(schoolid.ToString());
				SchoolInfo schoolinfo = SchoolFactory.GetById(_schoolid);
				if (schoolinfo != null) return schoolinfo.schoolname;
			}
			catch
			{
			}

			return string.Empty;
		}

		protected void btnSearch_Click(object sender, System.EventArgs e)
		{
			// Going back to page 1 keeps a narrower filter from pointing past its last page.
			pager.CurrentPageIndex = 1;
			LoadPageData();
		}

		protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
		{
			// The new index is stored first, because LoadPageData reads pager.CurrentPageIndex.
			pager.CurrentPageIndex = e.NewPageIndex;
			LoadPageData();
		}

	}
}
