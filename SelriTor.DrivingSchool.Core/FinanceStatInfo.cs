namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 财务统计数据层对象
	/// </summary>
	public class FinanceStatInfo
	{
		public FinanceStatInfo()
		{}
		#region Model
		/// <summary>
		/// Only FinanceStatFactory.GetPayStat fills these. xf is kmstatus 0 and km1 to km4 are
		/// kmstatus 1 to 4. yishou is paystatus 1 and yifu is any other paystatus. All start at 0,
		/// so a pair with no payments reads as 0.
		/// </summary>
		private int _xfyishou=0;
		/// <summary>
		/// 学费已收合计
		/// </summary>
		public int xfyishou
		{
			set{ _xfyishou=value;}
			get{return _xfyishou;}
		}
		private int _xfyifu=0;
		/// <summary>
		/// 学费已付合计
		/// </summary>
		public int xfyifu
		{
			set{ _xfyifu=value;}
			get{return _xfyifu;}
		}
		private int _km1yishou=0;
		/// <summary>
		/// 科目一已收合计
		/// </summary>
		public int km1yishou
		{
			set{ _km1yishou=value;}
			get{return _km1yishou;}
		}
		private int _km1yifu=0;
		/// <summary>
		/// 科目一已付合计
		/// </summary>
		public int km1yifu
		{
			set{ _km1yifu=value;}
			get{return _km1yifu;}
		}
		private int _km2yishou=0;
		/// <summary>
		/// 科目二已收合计
		/// </summary>
		public int km2yishou
		{
			set{ _km2yishou=value;}
			get{return _km2yishou;}
		}
		private int _km2yifu=0;
		/// <summary>
		/// 科目二已付合计
		/// </summary>
		public int km2yifu
		{
			set{ _km2yifu=value;}
			get{return _km2yifu;}
		}
		private int _km3yishou=0;
		/// <summary>
		/// 科目三已收合计
		/// </summary>
		public int km3yishou
		{
			set{ _km3yishou=value;}
			get{return _km3yishou;}
		}
		private int _km3yifu=0;
		/// <summary>
		/// 科目三已付合计
		/// </summary>
		public int km3yifu
		{
			set{ _km3yifu=value;}
			get{return _km3yifu;}
		}
		private int _km4yishou=0;
		/// <summary>
		/// 科目四已收合计
		/// </summary>
		public int km4yishou
		{
			set{ _km4yishou=value;}
			get{return _km4yishou;}
		}
		private int _km4yifu=0;
		/// <summary>
		/// 科目四已付合计
		/// </summary>
		public int km4yifu
		{
			set{ _km4yifu=value;}
			get{return _km4yifu;}
		}
		#endregion Model
	}
}
