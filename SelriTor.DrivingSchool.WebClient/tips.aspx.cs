/*
 * Shows a message page: on first load, the value of the tips query parameter goes into the ltlTips
 * literal. The examscore3 and memberedit pages send their URL-encoded permission messages here.
 * This page makes no login check.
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
    /// <summary>
    /// tips 的摘要说明。
    /// </summary>
    public class tips : PageBase
    {
        // Declare controls here.
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Literal ltlTips;

        protected void Page_Load(object sender, EventArgs e)
        {
            // How to Judge the Page is LoadByClick
            if (!Page.IsPostBack)
            {
                string tipsContext = DSRequest.GetQueryString("tips");
                ltlTips.Text = tipsContext;
            }
        }
    }
}
