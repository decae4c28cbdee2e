/*
 * Plain data holder for one coach car, with one property per Cars column; CarFactory.GetList fills
 * it and CarFactory.GetParameters reads it.
 */
using System;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 教练车数据层对象
	/// </summary>
	public class CarInfo
	{
		public CarInfo()
		{}
		#region Model
		/// <summary>
		/// carid stays 0 for a car not yet loaded from the table; Update matches rows by this
		/// value.
		/// </summary>
		private int _carid=0;
		/// <summary>
		/// 教练车ID
		/// </summary>
		public int carid
		{
			set{ _carid=value;}
			get{return _carid;}
		}
		/// <summary>
		/// String fields start empty rather than null, so an unset field is written as an empty
		/// string, not NULL, unless it is set to null later.
		/// </summary>
		private string _carno=string.Empty;
		/// <summary>
		/// 车牌号
		/// </summary>
		public string carno
		{
			set{ _carno=value;}
			get{return _carno;}
		}
		/// <summary>
		/// Defaults to the moment of construction, so an unset date is saved as that time, and
		/// GetList keeps it when the column is NULL.
		/// </summary>
		private DateTime _yearcheckenddate=DateTime.Now;
		/// <summary>
		/// 年检到期日期
		/// </summary>
		public DateTime yearcheckenddate
		{
			set{ _yearcheckenddate=value;}
			get{return _yearcheckenddate;}
		}
		private string _manager=string.Empty;
		/// <summary>
		/// 负责人
		/// </summary>
		public string manager
		{
			set{ _manager=value;}
			get{return _manager;}
		}
		private string _managerpin=string.Empty;
		/// <summary>
		/// 负责人身份证号
		/// </summary>
		public string managerpin
		{
			set{ _managerpin=value;}
			get{return _managerpin;}
		}
		private string _managerphone=string.Empty;
		/// <summary>
		/// 负责人电话
		/// </summary>
		public string managerphone
		{
			set{ _managerphone=value;}
			get{return _managerphone;}
		}
		private string _manageraddress=string.Empty;
		/// <summary>
		/// 负责人地址
		/// </summary>
		public string manageraddress
		{
			set{ _manageraddress=value;}
			get{return _manageraddress;}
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
		#endregion Model
	}
}
