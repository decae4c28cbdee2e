/*
 * Wraps HttpContext.Current.Request.QueryString. GetQueryInt builds on GetQueryString, so a
 * missing key reaches int.TryParse as an empty string and yields the default, as does "12a" or a
 * value beyond int range.
 */
using System.Web;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 请求参数读取
	/// </summary>
	public class DSRequest
	{
		/// <summary>
		/// 读取查询字符串，没有时为空字符串
		/// </summary>
		public static string GetQueryString(string name)
		{
			string value = HttpContext.Current.Request.QueryString[name];
			return value == null ? string.Empty : value;
		}

		/// <summary>
		/// 读取整数查询参数，没有或不是整数时为默认值
		/// </summary>
		public static int GetQueryInt(string name, int defaultValue)
		{
			int value;
			return int.TryParse(GetQueryString(name), out value) ? value : defaultValue;
		}
	}
}
