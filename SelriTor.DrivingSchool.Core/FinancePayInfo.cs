namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// FinancePayInfo数据层对象
	/// </summary>
	public class FinancePayInfo
	{
        public FinancePayInfo()
		{}
		#region Model
		/// <summary>
		/// Every field starts at 0, so a new object reads as paystatus 0 (paid in full) with no
		/// tuition or subject amounts until they are set.
		/// </summary>
		private int _payid=0;
		/// <summary>
		/// 支付ID
		/// </summary>
		public int payid
		{
			set{ _payid=value;}
			get{return _payid;}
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
		/// <summary>
		/// Amounts are held as int, so they carry no fractional part.
		/// </summary>
		private int _xftotal=0;
		/// <summary>
		/// 学费金额
		/// </summary>
		public int xftotal
		{
			set{ _xftotal=value;}
			get{return _xftotal;}
		}
		private int _xfdebt=0;
		/// <summary>
		/// 学费欠款
		/// </summary>
		public int xfdebt
		{
			set{ _xfdebt=value;}
			get{return _xfdebt;}
		}
		private int _km1total=0;
		/// <summary>
		/// 科目一金额
		/// </summary>
		public int km1total
		{
			set{ _km1total=value;}
			get{return _km1total;}
		}
		private int _km1debt=0;
		/// <summary>
		/// 科目一欠款
		/// </summary>
		public int km1debt
		{
			set{ _km1debt=value;}
			get{return _km1debt;}
		}
		private int _km2total=0;
		/// <summary>
		/// 科目二金额
		/// </summary>
		public int km2total
		{
			set{ _km2total=value;}
			get{return _km2total;}
		}
		private int _km2debt=0;
		/// <summary>
		/// 科目二欠款
		/// </summary>
		public int km2debt
		{
			set{ _km2debt=value;}
			get{return _km2debt;}
		}
		private int _km3total=0;
		/// <summary>
		/// 科目三金额
		/// </summary>
		public int km3total
		{
			set{ _km3total=value;}
			get{return _km3total;}
		}
		private int _km3debt=0;
		/// <summary>
		/// 科目三欠款
		/// </summary>
		public int km3debt
		{
			set{ _km3debt=value;}
			get{return _km3debt;}
		}
		private int _km4total=0;
		/// <summary>
		/// 科目四金额
		/// </summary>
		public int km4total
		{
			set{ _km4total=value;}
			get{return _km4total;}
		}
		private int _km4debt=0;
		/// <summary>
		/// 科目四欠款
		/// </summary>
		public int km4debt
		{
			set{ _km4debt=value;}
			get{return _km4debt;}
		}
		/// <summary>
		/// Only 0, 1 and 2 have a meaning; the setter accepts any int without checking it.
		/// </summary>
		private int _paystatus=0;
		/// <summary>
		/// 付款状态 0已付清 1欠款 2未缴费
		/// </summary>
		public int paystatus
		{
			set{ _paystatus=value;}
			get{return _paystatus;}
		}
		#endregion Model
	}
}
