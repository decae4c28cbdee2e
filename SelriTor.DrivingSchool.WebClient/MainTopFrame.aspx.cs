/*
 * Declares a page class derived from PageBase whose load handler performs no work of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public class MainTopFrame : PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
