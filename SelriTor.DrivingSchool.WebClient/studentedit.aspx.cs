/*
 * Creates or edits a student record, with the inherited Action value choosing the mode.
 * LoadPageData binds the school list and either fills the form from the student given by the
 * studentid query value or pre-fills a generated number and today's date. On save, btnSave_Click
 * builds a StudentInfo from the form and stores any uploaded photo under a per-month folder. A new
 * student also gets a matching ExamInfo row; an existing one is updated. The page then alerts and
 * moves to students.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public class studentedit : PageBase
    {
        protected HtmlForm Form1;
        protected TextBox txtstudentno;
        protected TextBox txtsignupdate;
        protected TextBox txtstudentname;
        protected DropDownList ddlcityarea;
        protected DropDownList ddlschool;
        protected DropDownList ddlcartype;
        protected TextBox txtstudentpin;
        protected TextBox txtaddress;
        protected TextBox txtphone;
        protected TextBox txtpostcode;
        protected TextBox txtmotoenddate;
        protected TextBox txtjuzhucode;
        protected TextBox txtintroducer;
        protected TextBox txtxuefei;
        protected FileUpload fuPhoto;
        protected TextBox txtremark;
        protected Button btnSave;
        protected Literal ltlShowTips;

        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();

            if (!Page.IsPostBack)
            {
                LoadPageData();
            }
        }

        private void LoadPageData()
        {
            DateTime now = DateTime.Now;
            txtsignupdate.Attributes.Add("onclick", "WdatePicker()");
            txtmotoenddate.Attributes.Add("onclick", "WdatePicker()");
            // The school list must be bound before the edit branch, because selecting the
            // student's school searches these items.
            ddlschool.DataSource = SchoolFactory.GetAll();
            ddlschool.DataBind();

            fuPhoto.Attributes.Add("onchange", "PhotoChange(this)");

            if (Action == "edit")
            {
                int sid = DSRequest.GetQueryInt("studentid", 0);
                StudentInfo s = StudentFactory.GetById(sid);
                txtaddress.Text = s.address;
                txtphone.Text = s.phone;
                txtremark.Text = s.remark;
                txtsignupdate.Text = s.signupdate.ToString("yyyy-MM-dd");
                txtstudentname.Text = s.studentname;
                txtstudentno.Text = s.studentno;
                txtstudentpin.Text = s.studentpin;
                txtpostcode.Text = s.postcode;
                txtjuzhucode.Text = s.juzhucode;
                txtintroducer.Text = s.introducer;
                txtxuefei.Text = s.xuefei;
                // The moto end date is shown only when ismoto is set; on save a blank box means
                // not moto.
                if (s.ismoto)
                {
                    txtmotoenddate.Text = s.motoenddate.ToString("yyyy-MM-dd");
                }
                // FindByValue returns null for an unknown value and IndexOf then gives -1. The
                // catch absorbs any failure here, leaving the lists at their defaults.
                try
                {
                    ddlcartype.SelectedIndex = ddlcartype.Items.IndexOf(ddlcartype.Items.FindByValue(s.cartype));
                    ddlcityarea.SelectedIndex = ddlcityarea.Items.IndexOf(ddlcityarea.Items.FindByValue(s.cityarea));
                    ddlschool.SelectedIndex = ddlschool.Items.IndexOf(ddlschool.Items.FindByValue(s.schoolid.ToString()));

                }
                catch { }
            }
            else if (Action == "add")
            {
                // The student number is the load time as 14 digits, so two adds loaded within the
                // same second get the same number.
                txtstudentno.Text = now.ToString("yyyyMMddHHmmss");
                txtsignupdate.Text = now.ToString("yyyy-MM-dd");
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (Action == "add")
            {
                StudentInfo s = new StudentInfo();
                s.address = txtaddress.Text.Trim();
                s.cartype = ddlcartype.SelectedValue;
                s.cityarea = ddlcityarea.SelectedValue;
                string motoenddatestr = txtmotoenddate.Text.Trim();
                DateTime motoenddate = DateTime.Now;
                // A non-empty, parseable date marks the student as moto. Otherwise the date
                // becomes now, and ismoto stays at the new object's default.
                if (string.IsNullOrEmpty(motoenddatestr) == false && DateTime.TryParse(motoenddatestr, out motoenddate))
                {
                    s.motoenddate = motoenddate;
                    s.ismoto = true;
                }
                else
                {
                    s.motoenddate = DateTime.Now;
                }
                s.phone = txtphone.Text.Trim();
                s.remark = txtremark.Text;
                // int.Parse throws if the school list has no selected value.
                s.schoolid = int.Parse(ddlschool.SelectedValue);
                DateTime signupdate = DateTime.Now;
                // An unparseable sign-up date leaves the field at the new object's default.
                if (DateTime.TryParse(txtsignupdate.Text.Trim(), out signupdate))
                {
                    s.signupdate = signupdate;
                }

                s.studentname = txtstudentname.Text;
                s.studentno = txtstudentno.Text;
                s.studentpin = txtstudentpin.Text;

                s.postcode = txtpostcode.Text.Trim();
                s.juzhucode = txtjuzhucode.Text.Trim();
                s.introducer = txtintroducer.Text.Trim();
                s.xuefei = txtxuefei.Text.Trim();

                // A zero length means no file was chosen, and the student keeps no photo path.
                if (fuPhoto.FileContent.Length > 0)
                {
                    // The check uses only the file name's extension. Returning here stops the
                    // whole save, so no student is added.
                    if (!Utils.IsImageFile(fuPhoto.FileName))
                    {
                        ltlShowTips.Text = "照片只能是jpg、jpeg、gif、png、bmp格式的图片！";
                        return;
                    }
                    // The folder name joins year and month with no padding: month 3 gives
                    // "<year>3" and month 12 gives "<year>12". The folder is created on first use.
                    string filename = Utils.GetRandomFilename(fuPhoto.FileName);
                    string year = DateTime.Now.Year.ToString();
                    string month = DateTime.Now.Month.ToString();
                    string path = Path.Combine("/photos", year + month);
                    path = Server.MapPath(path);
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    string photopath = Path.Combine(path, filename);
                    fuPhoto.SaveAs(photopath);
                    // The stored path is the virtual URL, not the mapped disk path.
                    s.photopath = string.Format("/photos/{0}{1}/{2}", year, month, filename);
                }

                // The exam row is created only when Add returns a positive id, tying it to the new
                // student by id and name.
                int studentid = StudentFactory.Add(s);
                if (studentid > 0)
                {
                    ExamInfo exam = new ExamInfo();
                    exam.studentid = studentid;
                    exam.studentname = s.studentname;
                    ExamFactory.Add(exam);
                }

                Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('录入学员信息成功！');window.location.href='students.aspx';</script>");
            }
            else if (Action == "edit")
            {
                // The existing record is reloaded and every form field overwrites it. Unlike add,
                // ismoto is reset to false when the date box is blank.
                int sid = DSRequest.GetQueryInt("studentid", 0);
                StudentInfo s = StudentFactory.GetById(sid);
                s.address = txtaddress.Text.Trim();
                s.cartype = ddlcartype.SelectedValue;
                s.cityarea = ddlcityarea.SelectedValue;
                string motoenddatestr = txtmotoenddate.Text.Trim();
                DateTime motoenddate = DateTime.Now;
                if (string.IsNullOrEmpty(motoenddatestr) == false && DateTime.TryParse(motoenddatestr, out motoenddate))
                {
                    s.motoenddate = motoenddate;
                    s.ismoto = true;
                }
                else
                {
                    s.motoenddate = DateTime.Now;
                    s.ismoto = false;
                }
                s.phone = txtphone.Text.Trim();
                s.remark = txtremark.Text;
                s.schoolid = int.Parse(ddlschool.SelectedValue);
                DateTime signupdate = DateTime.Now;
                // An unparseable sign-up date keeps the stored value.
                if (DateTime.TryParse(txtsignupdate.Text.Trim(), out signupdate))
                {
                    s.signupdate = signupdate;
                }

                s.studentname = txtstudentname.Text;
                s.studentno = txtstudentno.Text;
                s.studentpin = txtstudentpin.Text;

                s.postcode = txtpostcode.Text.Trim();
                s.juzhucode = txtjuzhucode.Text.Trim();
                s.introducer = txtintroducer.Text.Trim();
                s.xuefei = txtxuefei.Text.Trim();

                // Without a new upload, the existing photo path is kept.
                if (fuPhoto.FileContent.Length > 0)
                {
                    if (!Utils.IsImageFile(fuPhoto.FileName))
                    {
                        ltlShowTips.Text = "照片只能是jpg、jpeg、gif、png、bmp格式的图片！";
                        return;
                    }
                    string filename = Utils.GetRandomFilename(fuPhoto.FileName);
                    string year = DateTime.Now.Year.ToString();
                    string month = DateTime.Now.Month.ToString();
                    string path = Path.Combine("/photos", year + month);
                    path = Server.MapPath(path);
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    string photopath = Path.Combine(path, filename);
                    fuPhoto.SaveAs(photopath);
                    s.photopath = string.Format("/photos/{0}{1}/{2}", year, month, filename);
                }

                // The save succeeds here, so the script alerts and then moves to the student list.
                StudentFactory.Update(s);
                Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('修改学员信息成功！');window.location.href='students.aspx';</script>");
            }
        }
    }
}
