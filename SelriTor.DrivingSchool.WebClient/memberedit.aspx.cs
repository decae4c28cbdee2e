/*
 * Adds or edits an administrator account: a name, a password, a job name, the IsFobiden flag and
 * fourteen permission flags, each bound to one checkbox. Only members with MemberManage may use
 * it. When Action is edit, the first load fills the form from the member named in the membername
 * query value, and saving writes the form back to that record. When Action is add, saving builds a
 * new record. After either save, an alert sends the browser back to members.aspx.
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
    /// memberedit 的摘要说明。
    /// </summary>
    public class memberedit : PageBase
    {
        // Declare controls here.
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txtMembername;
        protected System.Web.UI.WebControls.TextBox txtMemberpwd;
        protected System.Web.UI.WebControls.Literal ltlEditPwdTips;
        protected System.Web.UI.WebControls.TextBox txtJobName;
        protected System.Web.UI.WebControls.CheckBox chkIsFobiden;
        protected System.Web.UI.WebControls.Literal ltlShowTips;
        /// <summary>
        /// Each permission checkbox maps to the MemberPermissionInfo property of the same name, in
        /// both LoadPageData and btnSave_Click.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chkAddStudentInfo;
        protected System.Web.UI.WebControls.CheckBox chkUpdateStudentInfo;
        protected System.Web.UI.WebControls.CheckBox chkDeleteStudentInfo;
        protected System.Web.UI.WebControls.CheckBox chkSchoolManage;
        protected System.Web.UI.WebControls.CheckBox chkCarManage;
        protected System.Web.UI.WebControls.CheckBox chkPostToCheguan;
        protected System.Web.UI.WebControls.CheckBox chkExamManage;
        protected System.Web.UI.WebControls.CheckBox chkScoreManage;
        protected System.Web.UI.WebControls.CheckBox chkFinanceXf;
        protected System.Web.UI.WebControls.CheckBox chkFinanceKm1;
        protected System.Web.UI.WebControls.CheckBox chkFinanceKm2;
        protected System.Web.UI.WebControls.CheckBox chkFinanceKm3;
        protected System.Web.UI.WebControls.CheckBox chkFinanceKm4;
        protected System.Web.UI.WebControls.CheckBox chkMemberManage;
        protected System.Web.UI.WebControls.Button btnSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Must be Login
            Security.NotLoginRedirect();

            // One Parameter is the File Name of the Authorites
            bool auth = base.CurrentLoginMember.Permission.MemberManage;
            // This check runs on every request, postbacks included. The redirect ends the
            // response, so nothing below runs for a member without permission.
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
            // In add mode nothing is prefilled from data.
            if (this.Action == "edit")
            {
                // The password box is never filled from the record; the tip tells the user that
                // leaving it empty keeps the current password.
                ltlEditPwdTips.Text = "不修改，则保持为空";
                // The member to edit is named by the membername query value, read through
                // DSRequest.GetQueryString.
                string membername = DSRequest.GetQueryString("membername");
                MemberInfo member = MemberFactory.GetMemberByMembername(membername);
                txtJobName.Text = member.JobName;
                txtMembername.Text = member.Membername;
                chkIsFobiden.Checked = member.IsFobiden;
                chkAddStudentInfo.Checked = member.Permission.AddStudentInfo;
                chkCarManage.Checked = member.Permission.CarManage;
                chkDeleteStudentInfo.Checked = member.Permission.DeleteStudentInfo;
                chkExamManage.Checked = member.Permission.ExamManage;
                chkFinanceKm1.Checked = member.Permission.FinanceKm1;
                chkFinanceKm2.Checked = member.Permission.FinanceKm2;
                chkFinanceKm3.Checked = member.Permission.FinanceKm3;
                chkFinanceKm4.Checked = member.Permission.FinanceKm4;
                chkFinanceXf.Checked = member.Permission.FinanceXf;
                chkMemberManage.Checked = member.Permission.MemberManage;
                chkPostToCheguan.Checked = member.Permission.PostToCheguan;
                chkSchoolManage.Checked = member.Permission.SchoolManage;
                chkScoreManage.Checked = member.Permission.ScoreManage;
                chkUpdateStudentInfo.Checked = member.Permission.UpdateStudentInfo;
            }
        }


        // Save Info
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Action values other than add and edit make the save do nothing.
            if (this.Action == "add")
            {
                MemberInfo member = new MemberInfo();
                member.Membername = txtMembername.Text.Trim();
                // The password is trimmed and passed through Utils.HashPassword, and only that
                // result is stored on the record.
                member.Memberpwd = Utils.HashPassword(txtMemberpwd.Text.Trim());
                member.JobName = txtJobName.Text.Trim();
                member.IsFobiden = chkIsFobiden.Checked;

                // Every permission flag is set from its checkbox, and the new object is attached
                // to the member before AddMember.
                MemberPermissionInfo mp = new MemberPermissionInfo();
                mp.AddStudentInfo = chkAddStudentInfo.Checked;
                mp.CarManage = chkCarManage.Checked;
                mp.DeleteStudentInfo = chkDeleteStudentInfo.Checked;
                mp.ExamManage = chkExamManage.Checked;
                mp.FinanceKm1 = chkFinanceKm1.Checked;
                mp.FinanceKm2 = chkFinanceKm2.Checked;
                mp.FinanceKm3 = chkFinanceKm3.Checked;
                mp.FinanceKm4 = chkFinanceKm4.Checked;
                mp.FinanceXf = chkFinanceXf.Checked;
                mp.MemberManage = chkMemberManage.Checked;
                mp.PostToCheguan = chkPostToCheguan.Checked;
                mp.SchoolManage = chkSchoolManage.Checked;
                mp.ScoreManage = chkScoreManage.Checked;
                mp.UpdateStudentInfo = chkUpdateStudentInfo.Checked;

                member.Permission = mp;

                MemberFactory.AddMember(member);
                ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('添加管理员帐号成功！');window.location.href='members.aspx';</script>");
            }
            else
            {
                if (this.Action == "edit")
                {
                    // The record is fetched again by the query-string name instead of being kept
                    // from the first load, then overwritten with the posted form values.
                    string membername = DSRequest.GetQueryString("membername");
                    MemberInfo member = MemberFactory.GetMemberByMembername(membername);
                    // The name comes from the text box, so it can differ from the name the record
                    // was looked up by.
                    member.Membername = txtMembername.Text.Trim();
                    // An empty password box leaves the stored hash untouched; otherwise the new
                    // trimmed password is hashed as in add mode.
                    if (txtMemberpwd.Text.Trim() != string.Empty)
                    {
                        member.Memberpwd = Utils.HashPassword(txtMemberpwd.Text.Trim());
                    }
                    member.JobName = txtJobName.Text.Trim();
                    member.IsFobiden = chkIsFobiden.Checked;

                    // The record's own permission object is changed in place and assigned back, so
                    // any properties not set here keep their loaded values.
                    MemberPermissionInfo mp = member.Permission;
                    mp.AddStudentInfo = chkAddStudentInfo.Checked;
                    mp.CarManage = chkCarManage.Checked;
                    mp.DeleteStudentInfo = chkDeleteStudentInfo.Checked;
                    mp.ExamManage = chkExamManage.Checked;
                    mp.FinanceKm1 = chkFinanceKm1.Checked;
                    mp.FinanceKm2 = chkFinanceKm2.Checked;
                    mp.FinanceKm3 = chkFinanceKm3.Checked;
                    mp.FinanceKm4 = chkFinanceKm4.Checked;
                    mp.FinanceXf = chkFinanceXf.Checked;
                    mp.MemberManage = chkMemberManage.Checked;
                    mp.PostToCheguan = chkPostToCheguan.Checked;
                    mp.SchoolManage = chkSchoolManage.Checked;
                    mp.ScoreManage = chkScoreManage.Checked;
                    mp.UpdateStudentInfo = chkUpdateStudentInfo.Checked;

                    member.Permission = mp;

                    // UpdateMember receives the whole record, including the unchanged hash when
                    // the password box was left empty.
                    MemberFactory.UpdateMember(member);
                    // Both save paths end with an alert that sends the browser to members.aspx.
                    ClientScript.RegisterStartupScript(this.GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('修改管理员帐号成功！');window.location.href='members.aspx';</script>");
                }
            }
        }
    }
}
