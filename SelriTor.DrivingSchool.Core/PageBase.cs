/*
 * Page base class that loads the signed-in administrator on demand. CurrentLoginMember calls
 * Security.Check and, when that returns a login, fetches the full MemberInfo by username and
 * caches it for this page instance.
 */
using System.Web.UI;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 页面基类
	/// </summary>
	public class PageBase : Page
	{
		private MemberInfo _CurrentLoginMember = null;
		/// <summary>
		/// 当前登录的管理员(含权限)，未登录时为null
		/// </summary>
		public MemberInfo CurrentLoginMember
		{
			get
			{
				// Only a non-null result is cached, so when no one is logged in each access
				// repeats the check.
				if (_CurrentLoginMember == null)
				{
					LoginMember loginMember = Security.Check();
					if (loginMember != null)
					{
						_CurrentLoginMember = MemberFactory.GetMemberByMembername(loginMember.username);
					}
				}
				return _CurrentLoginMember;
			}
		}

		/// <summary>
		/// 查询参数 action
		/// </summary>
		public string Action
		{
			get { return DSRequest.GetQueryString("action"); }
		}

		/// <summary>
		/// 当前管理员的界面风格，未设置时为 default
		/// </summary>
		public string UserStyle
		{
			get
			{
				MemberInfo member = CurrentLoginMember;
				return member == null || member.UserStyle == string.Empty ? "default" : member.UserStyle;
			}
		}
	}
}
