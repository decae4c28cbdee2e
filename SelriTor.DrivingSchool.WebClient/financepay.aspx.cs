/*
 * Records student payments for one fee kind chosen by the km query value: tuition (xf) or a
 * subject fee (km1 to km4). Payments are tracked on two sides, receivable (paystatus 1) and
 * payable (paystatus 2). Page_Load checks the matching Finance permission on every request. On
 * first load, LoadYingShouData and LoadYingFuData show each side's outstanding debt, a summary
 * line and the payment history, creating an empty summary record if the student has none.
 * btnGet_Click and btnPay_Click append a FinancePayListInfo row, update that side's summary total
 * and debt, and reload both sides.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
	public class financepay : PageBase
	{
		protected HtmlForm Form1;
		/// <summary>
		/// Pre-filled with the receivable debt; it is read as the total only while the summary
		/// total is still 0.
		/// </summary>
		protected TextBox txtYingshou;
		/// <summary>
		/// Amount received in this operation. It is parsed with int.Parse, so blank, non-numeric or
		/// out-of-range text throws.
		/// </summary>
		protected TextBox txtYiShou;
		protected Button btnGet;
		protected Label lblStudentPayTips;
		protected DataGrid dgFinancePayLists;
		/// <summary>
		/// Pre-filled with the payable debt; it is read as the total only while the payable summary
		/// total is still 0.
		/// </summary>
		protected TextBox txtYingfu;
		/// <summary>
		/// Amount paid in this operation, parsed the same way as txtYiShou.
		/// </summary>
		protected TextBox txtYifu;
		protected Button btnPay;
		protected Label ltlYingfutips;
		protected DataGrid dgStudentYingfu;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Login and permission checks run on every request, postbacks included, so the button
			// handlers are covered too. Each km value maps to one permission flag. Any other
			// value, including a missing or differently cased one such as KM1, falls to default
			// and is redirected. Response.Redirect ends the response, so the data load is not
			// reached.
			Security.NotLoginRedirect();
			if (CurrentLoginMember != null)
			{
				switch (KMStatus)
				{
					case "xf":
						if (!CurrentLoginMember.Permission.FinanceXf)
						{
							Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有学员学费收款的操作权限！"));
						}
						break;
					case "km1":
						if (!CurrentLoginMember.Permission.FinanceKm1)
						{
							Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有科目一业务费收款的操作权限！"));
						}
						break;
					case "km2":
						if (!CurrentLoginMember.Permission.FinanceKm2)
						{
							Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有科目二业务费收款的操作权限！"));
						}
						break;
					case "km3":
						if (!CurrentLoginMember.Permission.FinanceKm3)
						{
							Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有科目三业务费收款的操作权限！"));
						}
						break;
					case "km4":
						if (!CurrentLoginMember.Permission.FinanceKm4)
						{
							Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有科目四业务费收款的操作权限！"));
						}
						break;
					default:
						Response.Redirect("tips.aspx?tips=" + Server.UrlEncode("您没有学员财务的操作权限！"));
						break;
				}
			}

			if (!Page.IsPostBack)
			{
				// Data is loaded only on the first GET; after a postback, the button handlers
				// reload it themselves.
				this.LoadPageData();
			}
		}

		private void LoadPageData()
		{
			this.LoadYingShouData();
			this.LoadYingFuData();
		}

		private void LoadYingShouData()
		{
			// 0 is passed as the fallback for studentid, and the summary and history lookups use
			// whatever id results.
			int studentId = DSRequest.GetQueryInt("studentid", 0);
			FinancePayInfo financePayInfo =  FinancePayFactory.Get(studentId, 1);
			// On the first visit for this side, an empty summary with paystatus 1 is stored so
			// that btnGet_Click can later load it. The new object, with its default totals, is
			// also what gets displayed.
			if (financePayInfo == null)
			{
				financePayInfo = new FinancePayInfo();
				financePayInfo.studentid = studentId;
				financePayInfo.paystatus = 1;
				FinancePayFactory.Add(financePayInfo);
			}

			// The student must exist, because studentname is read from the result directly.
			StudentInfo studentInfo = StudentFactory.GetById(studentId);

			// The km value selects which total/debt pair to show and which kmstatus filters the
			// history: 0 for xf, 1 to 4 for km1 to km4. Any other value leaves the controls empty.
			switch (this.KMStatus)
			{
				case "xf":
					// The box starts at the current debt. For a fresh summary it shows 0, and the
					// amount due typed here before the first receipt becomes the total.
					this.txtYingshou.Text = financePayInfo.xfdebt.ToString();
					// The student name is HTML-encoded because it is written into label markup.
					this.lblStudentPayTips.Text = string.Format("学员【{0}】应收学费 {1} 元，欠款 {2} 元，收款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.xftotal, financePayInfo.xfdebt);
					// History rows are limited to this student, paystatus 1 and kmstatus 0.
					this.dgFinancePayLists.DataSource = FinancePayListFactory.GetAll(studentId, 1, 0);
					this.dgFinancePayLists.DataBind();
					break;
				case "km1":
					this.txtYingshou.Text = financePayInfo.km1debt.ToString();
					this.lblStudentPayTips.Text = string.Format("学员【{0}】应收科目一业务费 {1} 元，欠款 {2} 元，收款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km1total, financePayInfo.km1debt);
					this.dgFinancePayLists.DataSource = FinancePayListFactory.GetAll(studentId, 1, 1);
					this.dgFinancePayLists.DataBind();
					break;
				case "km2":
					this.txtYingshou.Text = financePayInfo.km2debt.ToString();
					this.lblStudentPayTips.Text = string.Format("学员【{0}】应收科目二业务费 {1} 元，欠款 {2} 元，收款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km2total, financePayInfo.km2debt);
					this.dgFinancePayLists.DataSource = FinancePayListFactory.GetAll(studentId, 1, 2);
					this.dgFinancePayLists.DataBind();
					break;
				case "km3":
					this.txtYingshou.Text = financePayInfo.km3debt.ToString();
					this.lblStudentPayTips.Text = string.Format("学员【{0}】应收科目三业务费 {1} 元，欠款 {2} 元，收款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km3total, financePayInfo.km3debt);
					this.dgFinancePayLists.DataSource = FinancePayListFactory.GetAll(studentId, 1, 3);
					this.dgFinancePayLists.DataBind();
					break;
				case "km4":
					this.txtYingshou.Text = financePayInfo.km4debt.ToString();
					this.lblStudentPayTips.Text = string.Format("学员【{0}】应收科目四业务费 {1} 元，欠款 {2} 元，收款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km4total, financePayInfo.km4debt);
					this.dgFinancePayLists.DataSource = FinancePayListFactory.GetAll(studentId, 1, 4);
					this.dgFinancePayLists.DataBind();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Mirrors LoadYingShouData for the payable side. It uses paystatus 2 for the summary
		/// record and the history, and fills txtYingfu, ltlYingfutips and dgStudentYingfu.
		/// </summary>
		private void LoadYingFuData()
		{
			int studentId = DSRequest.GetQueryInt("studentid", 0);
			FinancePayInfo financePayInfo =  FinancePayFactory.Get(studentId, 2);
			// Creates an empty payable summary on the first visit so that btnPay_Click can later
			// load it.
			if (financePayInfo == null)
			{
				financePayInfo = new FinancePayInfo();
				financePayInfo.studentid = studentId;
				financePayInfo.paystatus = 2;
				FinancePayFactory.Add(financePayInfo);
			}

			StudentInfo studentInfo = StudentFactory.GetById(studentId);

			switch (this.KMStatus)
			{
				case "xf":
					this.txtYingfu.Text = financePayInfo.xfdebt.ToString();
					this.ltlYingfutips.Text = string.Format("学员【{0}】应付学费 {1} 元，欠款 {2} 元，付款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.xftotal, financePayInfo.xfdebt);
					// History rows are limited to this student, paystatus 2 and kmstatus 0.
					this.dgStudentYingfu.DataSource = FinancePayListFactory.GetAll(studentId, 2, 0);
					this.dgStudentYingfu.DataBind();
					break;
				case "km1":
					this.txtYingfu.Text = financePayInfo.km1debt.ToString();
					this.ltlYingfutips.Text = string.Format("学员【{0}】应付科目一业务费 {1} 元，欠款 {2} 元，付款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km1total, financePayInfo.km1debt);
					this.dgStudentYingfu.DataSource = FinancePayListFactory.GetAll(studentId, 2, 1);
					this.dgStudentYingfu.DataBind();
					break;
				case "km2":
					this.txtYingfu.Text = financePayInfo.km2debt.ToString();
					this.ltlYingfutips.Text = string.Format("学员【{0}】应付科目二业务费 {1} 元，欠款 {2} 元，付款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km2total, financePayInfo.km2debt);
					this.dgStudentYingfu.DataSource = FinancePayListFactory.GetAll(studentId, 2, 2);
					this.dgStudentYingfu.DataBind();
					break;
				case "km3":
					this.txtYingfu.Text = financePayInfo.km3debt.ToString();
					this.ltlYingfutips.Text = string.Format("学员【{0}】应付科目三业务费 {1} 元，欠款 {2} 元，付款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km3total, financePayInfo.km3debt);
					this.dgStudentYingfu.DataSource = FinancePayListFactory.GetAll(studentId, 2, 3);
					this.dgStudentYingfu.DataBind();
					break;
				case "km4":
					this.txtYingfu.Text = financePayInfo.km4debt.ToString();
					this.ltlYingfutips.Text = string.Format("学员【{0}】应付科目四业务费 {1} 元，欠款 {2} 元，付款记录如下：", Server.HtmlEncode(studentInfo.studentname), financePayInfo.km4total, financePayInfo.km4debt);
					this.dgStudentYingfu.DataSource = FinancePayListFactory.GetAll(studentId, 2, 4);
					this.dgStudentYingfu.DataBind();
					break;
				default:
					break;
			}
		}

		protected void btnGet_Click(object sender, System.EventArgs e)
		{
			int studentId = DSRequest.GetQueryInt("studentid", 0);
			// Loads the receivable summary, which is expected to exist because LoadYingShouData
			// created it on the page's first load.
			FinancePayInfo financePayInfo = FinancePayFactory.Get(studentId, 1);

			// The amount is parsed before anything is written, so invalid input throws before any
			// history row is added.
			int payment = int.Parse(this.txtYiShou.Text.Trim());

			FinancePayListInfo financePayListInfo = null;

			switch (this.KMStatus)
			{
				case "xf":
					// Each branch first appends a history row dated now, with paystatus 1 and the
					// branch's kmstatus, and only then updates the summary.
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 1;
					financePayListInfo.kmstatus = 0;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					// A zero total marks the first receipt: the total comes from txtYingshou and
					// the debt is total minus payment. For example, 3000 due and 1000 received
					// gives total 3000 and debt 2000. Later receipts ignore txtYingshou and
					// subtract from the debt, so 500 more gives 1500. A payment larger than the
					// debt leaves it negative.
					if (financePayInfo.xftotal == 0)
					{
                        financePayInfo.xftotal = int.Parse(this.txtYingshou.Text.Trim());
                        financePayInfo.xfdebt = financePayInfo.xftotal - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.xfdebt = financePayInfo.xfdebt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }

					break;
				case "km1":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 1;
					financePayListInfo.kmstatus = 1;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					// This branch repeats the xf logic with kmstatus 1 and the km1total/km1debt
					// pair.
					if (financePayInfo.km1total == 0)
					{
                        financePayInfo.km1total = int.Parse(this.txtYingshou.Text.Trim());
                        financePayInfo.km1debt = financePayInfo.km1total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km1debt = financePayInfo.km1debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				case "km2":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 1;
					financePayListInfo.kmstatus = 2;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					// This branch repeats the xf logic with kmstatus 2 and the km2total/km2debt
					// pair.
					if (financePayInfo.km2total == 0)
					{
                        financePayInfo.km2total = int.Parse(this.txtYingshou.Text.Trim());
                        financePayInfo.km2debt = financePayInfo.km2total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km2debt = financePayInfo.km2debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				case "km3":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 1;
					financePayListInfo.kmstatus = 3;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					// This branch repeats the xf logic with kmstatus 3 and the km3total/km3debt
					// pair.
					if (financePayInfo.km3total == 0)
					{
                        financePayInfo.km3total = int.Parse(this.txtYingshou.Text.Trim());
                        financePayInfo.km3debt = financePayInfo.km3total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km3debt = financePayInfo.km3debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				case "km4":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 1;
					financePayListInfo.kmstatus = 4;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					// This branch repeats the xf logic with kmstatus 4 and the km4total/km4debt
					// pair.
					if (financePayInfo.km4total == 0)
					{
                        financePayInfo.km4total = int.Parse(this.txtYingshou.Text.Trim());
                        financePayInfo.km4debt = financePayInfo.km4total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km4debt = financePayInfo.km4debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				// An unrecognised km value writes nothing, but the page is still reloaded.
				default:
					break;
			}

			// Reloads both sides so the debt boxes, summary lines and histories show the new
			// values.
			this.LoadPageData();
		}

		protected void dgFinancePayLists_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
		}

		protected void dgFinancePayLists_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Adds hover highlighting to data and edit rows; header and footer rows keep their
			// style.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
				e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
			}
		}

		/// <summary>
		/// Read fresh from the query string on each access. The same value drives the permission
		/// check, the display branch and the kmstatus written with each payment.
		/// </summary>
		private string KMStatus
		{
			get
			{
				return DSRequest.GetQueryString("km");
			}
		}

		protected void btnPay_Click(object sender, System.EventArgs e)
		{
			int studentId = DSRequest.GetQueryInt("studentid", 0);
			// Payable counterpart of btnGet_Click: it loads the paystatus 2 summary, takes the
			// amount from txtYifu and, on the first payment, the total from txtYingfu.
			FinancePayInfo financePayInfo = FinancePayFactory.Get(studentId, 2);

			// Parsed before any write, so blank or non-numeric input throws and nothing is stored.
			int payment = int.Parse(this.txtYifu.Text.Trim());

			FinancePayListInfo financePayListInfo = null;

			switch (this.KMStatus)
			{
				case "xf":
					// Each branch appends a history row with paystatus 2 and the branch's kmstatus
					// before the summary is touched.
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 2;
					financePayListInfo.kmstatus = 0;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					// Same first-payment rule as for receipts: a zero total is set from txtYingfu
					// and reduced by this payment. Otherwise only the debt decreases, so debt 800
					// and payment 300 leaves 500.
					if (financePayInfo.xftotal == 0)
					{
                        financePayInfo.xftotal = int.Parse(this.txtYingfu.Text.Trim());
                        financePayInfo.xfdebt = financePayInfo.xftotal - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.xfdebt = financePayInfo.xfdebt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }

					break;
				case "km1":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 2;
					financePayListInfo.kmstatus = 1;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					if (financePayInfo.km1total == 0)
					{
                        financePayInfo.km1total = int.Parse(this.txtYingfu.Text.Trim());
                        financePayInfo.km1debt = financePayInfo.km1total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km1debt = financePayInfo.km1debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				case "km2":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 2;
					financePayListInfo.kmstatus = 2;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					if (financePayInfo.km2total == 0)
					{
                        financePayInfo.km2total = int.Parse(this.txtYingfu.Text.Trim());
                        financePayInfo.km2debt = financePayInfo.km2total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km2debt = financePayInfo.km2debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				case "km3":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 2;
					financePayListInfo.kmstatus = 3;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					if (financePayInfo.km3total == 0)
					{
                        financePayInfo.km3total = int.Parse(this.txtYingfu.Text.Trim());
                        financePayInfo.km3debt = financePayInfo.km3total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km3debt = financePayInfo.km3debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				case "km4":
					financePayListInfo = new FinancePayListInfo();
					financePayListInfo.payment = payment;
					financePayListInfo.paydate = DateTime.Now;
					financePayListInfo.paystatus = 2;
					financePayListInfo.kmstatus = 4;
					financePayListInfo.studentid = studentId;
					FinancePayListFactory.Add(financePayListInfo);

					if (financePayInfo.km4total == 0)
					{
                        financePayInfo.km4total = int.Parse(this.txtYingfu.Text.Trim());
                        financePayInfo.km4debt = financePayInfo.km4total - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
                    else
                    {
                        financePayInfo.km4debt = financePayInfo.km4debt - payment;
                        FinancePayFactory.Update(financePayInfo);
                    }
					break;
				default:
					break;
			}

			// LoadPageData always reloads both sides, so the receivable side is refreshed as well.
			this.LoadPageData();
		}

		protected void dgStudentYingfu_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{

		}

		protected void dgStudentYingfu_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Adds hover highlighting to the payable history's data and edit rows only.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
			{
				e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
				e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
			}
		}
	}
}
