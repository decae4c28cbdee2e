/*
 * Runs Security.NotLoginRedirect on each load and does nothing else.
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
    public class main : SelriTor.DrivingSchool.Core.PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();
        }
    }
}
