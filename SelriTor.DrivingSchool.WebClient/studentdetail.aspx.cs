/*
 * Shows one student's record read-only, keyed by the studentid query value. Personal data comes
 * from StudentFactory, the school name from SchoolFactory, exam dates and results from
 * ExamFactory, and fee totals and debts from FinancePayFactory. Everything is filled once on the
 * first request, and postbacks leave the labels to view state. Any section whose lookup returns
 * null keeps its markup text.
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
	public class studentdetail : PageBase
	{

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label lblstudentno;
		protected System.Web.UI.WebControls.Label lblsignupdate;
		protected System.Web.UI.WebControls.Label lblstudentname;
		protected System.Web.UI.WebControls.Label lblcityarea;
		protected System.Web.UI.WebControls.Label lblschool;
		protected System.Web.UI.WebControls.Label lblcartype;
		protected System.Web.UI.WebControls.Label lblphone;
		protected System.Web.UI.WebControls.Label lblmotoenddate;
		protected System.Web.UI.WebControls.Label lblstudentpin;
		protected System.Web.UI.WebControls.Label lbladdress;
		protected System.Web.UI.WebControls.Label lblremark;
		protected System.Web.UI.WebControls.Label lblPostToCheguan;
		protected System.Web.UI.WebControls.Label lblexamkm1;
		protected System.Web.UI.WebControls.Label lblscorekm1;
		protected System.Web.UI.WebControls.Label lblexamkm2;
		protected System.Web.UI.WebControls.Label lblscorekm2;
		protected System.Web.UI.WebControls.Label lblexamkm3;
		protected System.Web.UI.WebControls.Label lblscorekm3;
		protected System.Web.UI.WebControls.Label lblexamkm4;
		protected System.Web.UI.WebControls.Label lblscorekm4;
		protected System.Web.UI.WebControls.Label lblxftotal;
		protected System.Web.UI.WebControls.Label lblxfdebt;
		protected System.Web.UI.WebControls.Label lblkm1total;
		protected System.Web.UI.WebControls.Label lblkm1debt;
		protected System.Web.UI.WebControls.Label lblkm2total;
		protected System.Web.UI.WebControls.Label lblkm2debt;
		protected System.Web.UI.WebControls.Label lblkm3total;
		protected System.Web.UI.WebControls.Label lblkm3debt;
		protected System.Web.UI.WebControls.Label lblkm4total;
		protected System.Web.UI.WebControls.Label lblkm4debt;


		protected void Page_Load(object sender, EventArgs e)
		{
			Security.NotLoginRedirect();
			if (!Page.IsPostBack)
			{
				// The id is read with a default of 0.
				int studentid = DSRequest.GetQueryInt("studentid", 0);

				StudentInfo studentinfo = StudentFactory.GetById(studentid);
				// Response.Redirect ends the request here for an unknown student, so the field
				// reads below run only on a record that was found.
				if (studentinfo == null)
				{
					Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("该学员不存在！"));
				}

				lbladdress.Text = studentinfo.address;
				lblcartype.Text = studentinfo.cartype;
				lblcityarea.Text = studentinfo.cityarea;
				// ToShortDateString formats the date in the server's current culture.
				lblmotoenddate.Text = studentinfo.motoenddate.ToShortDateString();
				lblphone.Text = studentinfo.phone;
				lblremark.Text = studentinfo.remark;
				SchoolInfo schoolinfo = SchoolFactory.GetById(studentinfo.schoolid);
				if (schoolinfo != null)
				{
					lblschool.Text = schoolinfo.schoolname;
				}
				lblsignupdate.Text = studentinfo.signupdate.ToShortDateString();
				// The name is HTML-encoded before it is put in the label.
				lblstudentname.Text = Server.HtmlEncode(studentinfo.studentname);
				lblstudentno.Text = studentinfo.studentno;
				lblstudentpin.Text = studentinfo.studentpin;
				// The ispostto flag chooses between the text for sent to the vehicle
				// administration office for processing and the text for not yet sent.
				lblPostToCheguan.Text = studentinfo.ispostto ? "已送车管所受理" : "未送车管所受理";

				ExamInfo examinfo = ExamFactory.Get(studentid);
				if (examinfo != null)
				{
					// An exam date of 0 shows the not-booked text; any other value is treated as a
					// timestamp and converted by Utils.TimestampToDate.
					lblexamkm1.Text = examinfo.km1date == 0 ? "未预约" : SelriTor.DrivingSchool.Core.Utils.TimestampToDate(examinfo.km1date).ToShortDateString();
					lblexamkm2.Text = examinfo.km2date == 0 ? "未预约" : SelriTor.DrivingSchool.Core.Utils.TimestampToDate(examinfo.km2date).ToShortDateString();
					lblexamkm3.Text = examinfo.km3date == 0 ? "未预约" : SelriTor.DrivingSchool.Core.Utils.TimestampToDate(examinfo.km3date).ToShortDateString();
					lblexamkm4.Text = examinfo.km4date == 0 ? "未预约" : SelriTor.DrivingSchool.Core.Utils.TimestampToDate(examinfo.km4date).ToShortDateString();
					// Score codes: 0 shows none, 1 shows pass and any other value shows fail; for
					// example a km2score of 2 shows 不及格.
					lblscorekm1.Text = examinfo.km1score == 0 ? "无" : examinfo.km1score == 1 ? "及格" : "不及格";
					lblscorekm2.Text = examinfo.km2score == 0 ? "无" : examinfo.km2score == 1 ? "及格" : "不及格";
					lblscorekm3.Text = examinfo.km3score == 0 ? "无" : examinfo.km3score == 1 ? "及格" : "不及格";
					lblscorekm4.Text = examinfo.km4score == 0 ? "无" : examinfo.km4score == 1 ? "及格" : "不及格";
				}

				FinancePayInfo financeinfo = FinancePayFactory.Get(studentid, 1);
				if (financeinfo != null)
				{
					// Each fee category shows its total and the amount still owed, as plain
					// numbers formatted by ToString.
					lblxftotal.Text = financeinfo.xftotal.ToString();
					lblxfdebt.Text = financeinfo.xfdebt.ToString();
					lblkm1total.Text = financeinfo.km1total.ToString();
					lblkm1debt.Text = financeinfo.km1debt.ToString();
					lblkm2total.Text = financeinfo.km2total.ToString();
					lblkm2debt.Text = financeinfo.km2debt.ToString();
					lblkm3total.Text = financeinfo.km3total.ToString();
					lblkm3debt.Text = financeinfo.km3debt.ToString();
					lblkm4total.Text = financeinfo.km4total.ToString();
					lblkm4debt.Text = financeinfo.km4debt.ToString();
				}
			}
		}
	}
}
