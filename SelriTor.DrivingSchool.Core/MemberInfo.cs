/*
 * Administrator record mirroring the Members table's non-permission columns, with the permission
 * flags grouped into a nested MemberPermissionInfo; MemberFactory reads and writes both parts
 * together.
 */
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 管理员数据层对象
	/// </summary>
	public class MemberInfo
	{
		public MemberInfo()
		{}
		#region Model
		/// <summary>
		/// Memberid stays 0 until loaded; UpdateMember locates the row by this value.
		/// </summary>
		private int _Memberid=0;
		/// <summary>
		/// 管理员ID
		/// </summary>
		public int Memberid
		{
			set{ _Memberid=value;}
			get{return _Memberid;}
		}
		private string _Membername=string.Empty;
		/// <summary>
		/// 帐号
		/// </summary>
		public string Membername
		{
			set{ _Membername=value;}
			get{return _Membername;}
		}
		private string _Memberpwd=string.Empty;
		/// <summary>
		/// 密码(加盐哈希，旧数据为MD5)
		/// </summary>
		public string Memberpwd
		{
			set{ _Memberpwd=value;}
			get{return _Memberpwd;}
		}
		private string _JobName=string.Empty;
		/// <summary>
		/// 职务
		/// </summary>
		public string JobName
		{
			set{ _JobName=value;}
			get{return _JobName;}
		}
		private bool _IsFobiden=false;
		/// <summary>
		/// 是否禁用
		/// </summary>
		public bool IsFobiden
		{
			set{ _IsFobiden=value;}
			get{return _IsFobiden;}
		}
		private string _UserStyle=string.Empty;
		/// <summary>
		/// 界面风格
		/// </summary>
		public string UserStyle
		{
			set{ _UserStyle=value;}
			get{return _UserStyle;}
		}
		/// <summary>
		/// Initialized eagerly so GetList can fill the flags straight away and a new member starts
		/// with every permission off.
		/// </summary>
		private MemberPermissionInfo _Permission=new MemberPermissionInfo();
		/// <summary>
		/// 权限
		/// </summary>
		public MemberPermissionInfo Permission
		{
			set{ _Permission=value;}
			get{return _Permission;}
		}
		#endregion Model
	}
}
