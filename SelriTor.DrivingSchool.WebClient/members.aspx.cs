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
    /// <summary>
    /// members 的摘要说明。
    /// </summary>
    public class members : PageBase
    {
        // Declare controls here.
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.DataGrid dgMembers;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Must be Login
            Security.NotLoginRedirect();

            // One Parameter is the File Name of the Authorites
            bool auth = base.CurrentLoginMember.Permission.MemberManage;
            // Users without member-management permission are redirected, which ends the request,
            // so the grid is never loaded for them.
            if (!auth)
            {
                Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有管理员管理的操作权限！"));
            }

            // How to Judge the Page is LoadByClick
            if (!Page.IsPostBack)
            {
                // Call the Method to Load Control Data

                //Data From DataBase

                LoadPageData();
            }
        }

        // Load Page Controler data
        private void LoadPageData()
        {
            dgMembers.DataSource = MemberFactory.GetAll();
            dgMembers.DataBind();
        }

        // Handle the Data Grid ItemCommand Event
        protected void dgMembers_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // Header, footer and pager rows carry no data key, so only data rows are handled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                if (e.CommandArgument.ToString() == "DeleteData")
                {
                    // The grid's data key for the clicked row is taken as the member name to
                    // delete.
                    string membername = dgMembers.DataKeys[e.Item.ItemIndex].ToString();
                    MemberFactory.DeleteMember(membername);
                    // Rebinding keeps the grid and its DataKeys in step with the rows that remain.
                    LoadPageData();
                }
            }
        }

        // Mouse Auto Stop when onMouseOver the DataGrid
        protected void dgMembers_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Every data or edit row must contain an lbtnDelete LinkButton, or the cast below
            // fails.
            if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                ((LinkButton) e.Item.FindControl("lbtnDelete")).Attributes.Add("onclick","return confirm('删除管理员帐号是不可恢复的，您确认删除？');");
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
        }
    }
}
