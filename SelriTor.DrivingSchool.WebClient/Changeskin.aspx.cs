/*
 * Saves a display style for the signed-in member: on first load it reads the Style query value,
 * stores it on that member's record, and sends the browser to index.aspx, or to dslogin.aspx when
 * the member or the style is missing.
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
    /// Changeskin 的摘要说明。
    /// </summary>
    public class Changeskin : PageBase
    {
        // Declare controls here.
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Is Login
            Security.NotLoginRedirect();
            string style;
            if (! Page.IsPostBack)
            {
                style = Request.QueryString["Style"];
                LoginMember member = Security.Check();
                MemberInfo minfo = MemberFactory.GetMemberByMembername(member.username);
                // An empty Style string counts as missing, the same as having no Style parameter.
                if (minfo != null && style != null && style !=string.Empty)
                {
                    minfo.UserStyle = style;
                    MemberFactory.UpdateMember(minfo);
                }
                else
                {
                    // Response.Redirect with one argument ends the response, so the redirect to
                    // index.aspx below is not reached on this branch.
                    Response.Redirect("dslogin.aspx");
                }
                Response.Redirect("index.aspx");
            }
        }
    }
}
