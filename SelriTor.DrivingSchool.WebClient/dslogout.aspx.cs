/*
 * Logs the current user out through Security.Logout when the page is first requested; postbacks of
 * this page do nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
	public class dslogout : PageBase
	{
		protected HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Security.Logout();
			}
		}
	}
}
