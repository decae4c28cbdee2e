/*
 * Code-behind for the left menu page; it declares the form and the panelSystemMange panel, and
 * Page_Load does nothing, so the markup alone decides what shows.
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
	public class MainLeftMenu : PageBase
	{

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Panel panelSystemMange;

		protected void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
