/*
 * Minimal login record. Serializable lets session stores that serialize objects keep it, and
 * PageBase uses only username to load the full MemberInfo.
 */
using System;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 已登录管理员，保存在Session中
	/// </summary>
	[Serializable]
	public class LoginMember
	{
		public LoginMember()
		{}
		#region Model
		private string _username=string.Empty;
		/// <summary>
		/// 帐号
		/// </summary>
		public string username
		{
			set{ _username=value;}
			get{return _username;}
		}
		private string _jobname=string.Empty;
		/// <summary>
		/// 职务
		/// </summary>
		public string jobname
		{
			set{ _jobname=value;}
			get{return _jobname;}
		}
		#endregion Model
	}
}
