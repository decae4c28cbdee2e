/*
 * Checks an administrator's name and password against the stored member and refuses disabled
 * accounts. On success it keeps a LoginMember in the ASP.NET session under one key, which Check,
 * NotLoginRedirect and Logout read or clear. Once a legacy MD5 password has matched, Login also
 * rewrites it as a salted hash.
 */
using System.Web;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 登录验证，已登录的管理员保存在Session中
	/// </summary>
	public class Security
	{
		private const string SessionKey = "LoginMember";

		/// <summary>
		/// 登录，成功时保存到Session
		/// </summary>
		public static bool Login(string membername, string memberpwd, out string msg)
		{
			MemberInfo member = MemberFactory.GetMemberByMembername(membername);
			// An unknown name and a wrong password return the same message.
			if (member == null || !Utils.CheckPassword(memberpwd, member.Memberpwd))
			{
				msg = "登录帐号或者密码错误！";
				return false;
			}
			if (member.IsFobiden)
			{
				msg = "该帐号已被禁用，不能登录！";
				return false;
			}
			// This runs only after the password has matched, so memberpwd is the correct plain
			// text. Once it is saved, IsPasswordHash is true and later logins skip this step.
			if (!Utils.IsPasswordHash(member.Memberpwd))
			{
				// 旧的MD5密码，登录成功后改存为加盐哈希
				member.Memberpwd = Utils.HashPassword(memberpwd);
				MemberFactory.UpdateMember(member);
			}
			LoginMember loginMember = new LoginMember();
			loginMember.username = member.Membername;
			loginMember.jobname = member.JobName;
			HttpContext.Current.Session[SessionKey] = loginMember;
			msg = string.Empty;
			return true;
		}

		/// <summary>
		/// 当前登录的管理员，未登录时为null
		/// </summary>
		public static LoginMember Check()
		{
			return HttpContext.Current.Session[SessionKey] as LoginMember;
		}

		/// <summary>
		/// 未登录时转到登录页
		/// </summary>
		public static void NotLoginRedirect()
		{
			if (Check() == null)
			{
				// Response.Redirect with one argument ends the current response, so the rest of
				// the calling page does not run.
				HttpContext.Current.Response.Redirect("dslogin.aspx");
			}
		}

		/// <summary>
		/// 退出登录
		/// </summary>
		public static void Logout()
		{
			HttpContext.Current.Session.Remove(SessionKey);
			HttpContext.Current.Session.Abandon();
		}
	}
}
