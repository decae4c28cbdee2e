/*
 * Sends the first GET straight on to main.aspx; postbacks render the page as is. The class derives
 * from Page rather than PageBase, so no login check runs here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SelriTor.DrivingSchool.WebClient
{
    public class index : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Response.Redirect("main.aspx");
            }
        }
    }
}
