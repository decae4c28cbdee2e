/*
 * Signs a member in from the login form. A blank name or password shows an alert and reloads this
 * page; otherwise Security.Login decides, and the browser goes to index.aspx on success or sees
 * the returned message on failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;
using Wuqi.Webdiyer;

namespace SelriTor.DrivingSchool.WebClient
{
    public class dslogin : PageBase
    {
        // Declare controls here.
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txtMembername;
        protected System.Web.UI.WebControls.TextBox txtMemberpwd;
        protected System.Web.UI.WebControls.Button btnLogin;

        /// <summary>
        /// Nothing happens on load; all the work is in the button handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            // Both values are trimmed, so input made only of spaces counts as blank.
            string membername = txtMembername.Text.Trim();
            string memberpwd = txtMemberpwd.Text.Trim();
            if (membername == string.Empty || memberpwd == string.Empty)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "LoginTips", "<script language=\"javascript\">alert('登录帐号或者密码不能为空！');window.location.href='dslogin.aspx';</script>");
            }
            else
            {
                string ResultMsg = string.Empty;
                if (Security.Login(membername, memberpwd, out ResultMsg))
                {
                    Response.Redirect("index.aspx");
                }
                else
                {
                    // ResultMsg is filled by Security.Login through its out parameter and shown in
                    // the alert before the page reloads.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "RegisterTips", "<script language=\"javascript\">alert('" + ResultMsg + "');window.location='dslogin.aspx';</script>");
                }
            }
        }

    }
}
