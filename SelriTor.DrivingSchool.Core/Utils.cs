/*
 * Static helpers that convert between DateTime and whole seconds since 1970-01-01, and produce a
 * lower-case hex MD5. Also salted PBKDF2-SHA256 password hashing, whose check also accepts legacy
 * MD5 hex, and an image extension test and random upload names. The public HashPassword and
 * CheckPassword share the private overload, so a stored hash can be recomputed from its own salt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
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
			// Fractional seconds are dropped and DateTime.Kind is ignored; one day, 30.9 seconds
			// after UnixStart gives 86430.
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
		/// 密码的加盐哈希(PBKDF2-SHA256)，格式：盐$哈希
		/// </summary>
		public static string HashPassword(string pwd)
		{
			byte[] salt = new byte[12];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(salt);
			}
			return HashPassword(pwd, salt);
		}

		private static string HashPassword(string pwd, byte[] salt)
		{
			using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(pwd, salt, 10000, HashAlgorithmName.SHA256))
			{
				// A 12-byte salt encodes to 16 Base64 characters and the 24-byte key to 32, so a
				// stored value is 49 characters: salt, '$', key.
				return Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(pbkdf2.GetBytes(24));
			}
		}

		/// <summary>
		/// 校验密码，兼容旧的MD5密码
		/// </summary>
		public static bool CheckPassword(string pwd, string stored)
		{
			if (!IsPasswordHash(stored)) return stored == MD5(pwd);
			// Recomputes the hash with the salt decoded from the part before '$' and compares it
			// with the whole stored string.
			return stored == HashPassword(pwd, Convert.FromBase64String(stored.Split('$')[0]));
		}

		/// <summary>
		/// 是否为加盐哈希(否则为旧的MD5密码)
		/// </summary>
		public static bool IsPasswordHash(string stored)
		{
			// A '$' at index 0, or none, counts as legacy; lower-case hex MD5 never contains '$'.
			return stored.IndexOf('$') > 0;
		}

		/// <summary>
		/// 是否为图片文件(jpg、jpeg、gif、png、bmp)
		/// </summary>
		public static bool IsImageFile(string filename)
		{
			// The extension is lower-cased, so ".JPG" passes as well.
			string ext = Path.GetExtension(filename).ToLower();
			return ext == ".jpg" || ext == ".jpeg" || ext == ".gif" || ext == ".png" || ext == ".bmp";
		}

		/// <summary>
		/// 生成随机文件名，保留原扩展名
		/// </summary>
		public static string GetRandomFilename(string filename)
		{
			// 14 digits of local time plus 8 hex characters from a new GUID give 22 characters
			// before the original extension and its dot.
			return DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(filename);
		}
	}
}
