/*
 * Lets the logged-in member change their own password. On first load it shows the username from
 * Security.Check. Saving requires both entries to match, then stores Utils.HashPassword of the new
 * password on the member record and redirects to the tips page.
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
    public partial class modifypwd : SelriTor.DrivingSchool.Core.PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();

            if (!Page.IsPostBack)
            {
                LoginMember loginMember = Security.Check();
                lblMembername.Text = loginMember.username;
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string pwd1 = txtMemberpwd.Text;
            string pwd2 = txtMemberpwd2.Text;
            // A mismatch shows an alert and reloads the page, and the stored password stays
            // unchanged.
            if (pwd1 != pwd2)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "LoginTips", "<script language=\"javascript\">alert('两次输入的密码不相同！');window.location.href='modifypwd.aspx';</script>");
            }
            else
            {
                LoginMember loginMember = Security.Check();
                // The record is fetched by the username of the current login, so only that
                // member's password is changed.
                MemberInfo member = MemberFactory.GetMemberByMembername(loginMember.username);
                member.Memberpwd = Utils.HashPassword(pwd1);
                MemberFactory.UpdateMember(member);
                Response.Redirect("tips.aspx?tips=" + Server.UrlEncode(@"成功修改密码，请记住新密码，再下次登录请用新密码登录！"));
            }
        }
    }
}
