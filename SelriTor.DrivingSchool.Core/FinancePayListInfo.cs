using System;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 财务明细数据层对象
	/// </summary>
	public class FinancePayListInfo
	{
		public FinancePayListInfo()
		{}
		#region Model
		private int _paylistid=0;
		/// <summary>
		/// 明细ID
		/// </summary>
		public int paylistid
		{
			set{ _paylistid=value;}
			get{return _paylistid;}
		}
		private int _studentid=0;
		/// <summary>
		/// 学员ID
		/// </summary>
		public int studentid
		{
			set{ _studentid=value;}
			get{return _studentid;}
		}
		private int _payment=0;
		/// <summary>
		/// 金额
		/// </summary>
		public int payment
		{
			set{ _payment=value;}
			get{return _payment;}
		}
		/// <summary>
		/// Defaults to the moment the object is built, so a record saved without setting it carries
		/// that time.
		/// </summary>
		private DateTime _paydate=DateTime.Now;
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime paydate
		{
			set{ _paydate=value;}
			get{return _paydate;}
		}
		/// <summary>
		/// FinanceStatFactory treats only 1 as received; every other value, including the default
		/// 0, is summed as paid.
		/// </summary>
		private int _paystatus=0;
		/// <summary>
		/// 1已收 2已付
		/// </summary>
		public int paystatus
		{
			set{ _paystatus=value;}
			get{return _paystatus;}
		}
		/// <summary>
		/// FinanceStatFactory places only 0 to 4; rows with any other value are left out of the
		/// totals.
		/// </summary>
		private int _kmstatus=0;
		/// <summary>
		/// 0学费 1-4科目一至科目四
		/// </summary>
		public int kmstatus
		{
			set{ _kmstatus=value;}
			get{return _kmstatus;}
		}
		#endregion Model
	}
}
