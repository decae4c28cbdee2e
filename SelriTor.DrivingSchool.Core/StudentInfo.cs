using System;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 学员数据层对象
	/// </summary>
	public class StudentInfo
	{
		public StudentInfo()
		{}
		#region Model
		private int _studentid=0;
		/// <summary>
		/// 学员ID
		/// </summary>
		public int studentid
		{
			set{ _studentid=value;}
			get{return _studentid;}
		}
		private string _studentno=string.Empty;
		/// <summary>
		/// 学号
		/// </summary>
		public string studentno
		{
			set{ _studentno=value;}
			get{return _studentno;}
		}
		private string _studentname=string.Empty;
		/// <summary>
		/// 学员姓名
		/// </summary>
		public string studentname
		{
			set{ _studentname=value;}
			get{return _studentname;}
		}
		/// <summary>
		/// Defaults to the time of construction. StudentFactory.GetModel keeps this default when
		/// the column is NULL.
		/// </summary>
		private DateTime _signupdate=DateTime.Now;
		/// <summary>
		/// 报名日期
		/// </summary>
		public DateTime signupdate
		{
			set{ _signupdate=value;}
			get{return _signupdate;}
		}
		/// <summary>
		/// Stored as free text; nothing here checks it against the four listed values.
		/// </summary>
		private string _cityarea=string.Empty;
		/// <summary>
		/// 地区 本地 外地 本增 外增
		/// </summary>
		public string cityarea
		{
			set{ _cityarea=value;}
			get{return _cityarea;}
		}
		/// <summary>
		/// FinanceStatFactory.GetPayStat uses this column to limit payment totals to one school
		/// when its schoolid is not 0.
		/// </summary>
		private int _schoolid=0;
		/// <summary>
		/// 分校ID
		/// </summary>
		public int schoolid
		{
			set{ _schoolid=value;}
			get{return _schoolid;}
		}
		private string _cartype=string.Empty;
		/// <summary>
		/// 准驾车型
		/// </summary>
		public string cartype
		{
			set{ _cartype=value;}
			get{return _cartype;}
		}
		private string _studentpin=string.Empty;
		/// <summary>
		/// 身份证号
		/// </summary>
		public string studentpin
		{
			set{ _studentpin=value;}
			get{return _studentpin;}
		}
		private string _address=string.Empty;
		/// <summary>
		/// 地址
		/// </summary>
		public string address
		{
			set{ _address=value;}
			get{return _address;}
		}
		private string _phone=string.Empty;
		/// <summary>
		/// 电话
		/// </summary>
		public string phone
		{
			set{ _phone=value;}
			get{return _phone;}
		}
		private string _postcode=string.Empty;
		/// <summary>
		/// 邮编
		/// </summary>
		public string postcode
		{
			set{ _postcode=value;}
			get{return _postcode;}
		}
		private bool _ismoto=false;
		/// <summary>
		/// 是否有摩托车驾驶证
		/// </summary>
		public bool ismoto
		{
			set{ _ismoto=value;}
			get{return _ismoto;}
		}
		/// <summary>
		/// Defaults to the time of construction. It is sent even when ismoto is false, and a NULL
		/// column keeps this default on load.
		/// </summary>
		private DateTime _motoenddate=DateTime.Now;
		/// <summary>
		/// 摩托车驾驶证到期日期
		/// </summary>
		public DateTime motoenddate
		{
			set{ _motoenddate=value;}
			get{return _motoenddate;}
		}
		private string _juzhucode=string.Empty;
		/// <summary>
		/// 居住证号
		/// </summary>
		public string juzhucode
		{
			set{ _juzhucode=value;}
			get{return _juzhucode;}
		}
		private string _introducer=string.Empty;
		/// <summary>
		/// 介绍人
		/// </summary>
		public string introducer
		{
			set{ _introducer=value;}
			get{return _introducer;}
		}
		/// <summary>
		/// Held as text and never parsed here.
		/// </summary>
		private string _xuefei=string.Empty;
		/// <summary>
		/// 学费
		/// </summary>
		public string xuefei
		{
			set{ _xuefei=value;}
			get{return _xuefei;}
		}
		private string _photopath=string.Empty;
		/// <summary>
		/// 照片路径
		/// </summary>
		public string photopath
		{
			set{ _photopath=value;}
			get{return _photopath;}
		}
		private string _remark=string.Empty;
		/// <summary>
		/// 备注
		/// </summary>
		public string remark
		{
			set{ _remark=value;}
			get{return _remark;}
		}
		/// <summary>
		/// Also set in bulk by StudentFactory.UpdateIsPostTo.
		/// </summary>
		private bool _ispostto=false;
		/// <summary>
		/// 是否已送车管所受理
		/// </summary>
		public bool ispostto
		{
			set{ _ispostto=value;}
			get{return _ispostto;}
		}
		#endregion Model
	}
}
