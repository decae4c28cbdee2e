/*
 * Lets a member with the SchoolManage permission list, add, edit and delete school records through
 * a DataGrid backed by SchoolFactory. Every change handler makes its SchoolFactory call and then
 * reloads the whole list with LoadPageData. Editing runs on the grid's EditItemIndex: Edit sets it
 * to the clicked row, and Update and Cancel set it back to -1.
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
	public class schools : PageBase
	{

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox txtschoolname;
		protected System.Web.UI.WebControls.TextBox txtschoolmanager;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.DataGrid dgSchools;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			Security.NotLoginRedirect();

			// With no logged-in member the permission check is skipped.
			if (CurrentLoginMember != null)
			{
				if (!CurrentLoginMember.Permission.SchoolManage)
				{
					Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有管理分校的操作权限"));
				}
			}

			if (!Page.IsPostBack)
			{
				LoadPageData();
			}
		}

		private void LoadPageData()
		{
			dgSchools.DataSource = SchoolFactory.GetAll();
			dgSchools.DataBind();
		}

		#region ItemDataBound & ItemCommand


		protected void dgSchools_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// -1 means no row is in edit mode; the grid must be rebound to draw again in read
			// mode.
			dgSchools.EditItemIndex = -1;
			LoadPageData();
		}

		protected void dgSchools_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			dgSchools.EditItemIndex = e.Item.ItemIndex;
			LoadPageData();
		}

		protected void dgSchools_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int id;

			// Delete is recognised by the CommandArgument "DeleteData", not by the command name,
			// and only on item and alternating rows.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				if (e.CommandArgument.ToString() == "DeleteData")
				{
					id = System.Convert.ToInt32(dgSchools.DataKeys[e.Item.ItemIndex]);
					SchoolFactory.Delete(id);
					LoadPageData();
				}
			}
		}

		protected void dgSchools_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// The confirm returns false when the user cancels, which stops the postback, so no
			// delete command arrives.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				((LinkButton)e.Item.FindControl("lbtnDelete")).Attributes.Add("onclick", "return confirm('删除分校数据是不可恢复的，您确认删除？');");
				e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
				e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
			}
		}

		protected void dgSchools_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The id comes from DataKeys and the text boxes supply only name and manager; if
			// GetById returns null nothing is saved, but edit mode still ends.
			int id = System.Convert.ToInt32(dgSchools.DataKeys[e.Item.ItemIndex]);

			SchoolInfo schoolinfo = SchoolFactory.GetById(id);
			if (schoolinfo != null)
			{
				schoolinfo.schoolname = ((TextBox)e.Item.FindControl("txtschoolname")).Text;
				schoolinfo.schoolmanager = ((TextBox)e.Item.FindControl("txtschoolmanager")).Text;
				SchoolFactory.Update(schoolinfo);
			}

			dgSchools.EditItemIndex = -1;
			LoadPageData();
		}
		#endregion

		protected void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Both fields are taken as typed, without trimming, and the boxes are cleared once
			// AddSchool returns.
			SchoolInfo schoolinfo = new SchoolInfo();
			schoolinfo.schoolname = txtschoolname.Text;
			schoolinfo.schoolmanager = txtschoolmanager.Text;
			SchoolFactory.AddSchool(schoolinfo);

			txtschoolmanager.Text = string.Empty;
			txtschoolname.Text = string.Empty;
			LoadPageData();
		}
	}
}
