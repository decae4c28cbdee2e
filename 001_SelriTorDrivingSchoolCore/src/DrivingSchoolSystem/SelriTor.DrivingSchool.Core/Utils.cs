using System;
using System.IO;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 常用工具方法
	/// </summary>
	public class Utils
	{
		private static readonly DateTime UnixStart = new DateTime(1970, 1, 1);

		/// <summary>
		/// 日期转为1970年起的秒数
		/// </summary>
		public static int DateToTimestamp(DateTime date)
		{
			return (int)(date - UnixStart).TotalSeconds;
		}

		/// <summary>
		/// 1970年起的秒数转为日期
		/// </summary>
		public static DateTime TimestampToDate(int timestamp)
		{
			return UnixStart.AddSeconds(timestamp);
		}

		/// <summary>
		/// 字符串的MD5值(32位小写)
		/// </summary>
		public static string MD5(string str)
		{
			byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// 生成随机文件名，保留原扩展名
		/// </summary>
		public static string GetRandomFilename(string filename)
		{
			return DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(filename);
		}
	}
}
