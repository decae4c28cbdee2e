/*
 * Keeps one lazily created SiteConfig, shared by every caller through Instance. Its
 * DBConnectionstring reads that entry of connectionStrings on first use and returns the cached
 * value afterwards. A missing entry makes that first read throw NullReferenceException.
 */
using System.Configuration;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 站点配置，读取 web.config 中的设置
	/// </summary>
	public class SiteConfig
	{
		private static SiteConfig _instance = null;

		public static SiteConfig Instance()
		{
			if (_instance == null)
			{
				_instance = new SiteConfig();
			}
			return _instance;
		}

		private string _DBConnectionstring = string.Empty;
		/// <summary>
		/// 数据库连接字符串 (connectionStrings 中的 DBConnectionstring)
		/// </summary>
		public string DBConnectionstring
		{
			get
			{
				if (_DBConnectionstring == string.Empty)
				{
					_DBConnectionstring = ConfigurationManager.ConnectionStrings["DBConnectionstring"].ConnectionString;
				}
				return _DBConnectionstring;
			}
		}
	}
}
