/*
 * Holds one school's id, name and manager name as plain get/set properties with no checks.
 */
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 学校数据层对象
	/// </summary>
	public class SchoolInfo
	{
		private int _schoolid=0;
		/// <summary>
		/// 学校ID
		/// </summary>
		public int schoolid
		{
			get
			{
				return _schoolid;
			}
			set
			{
				_schoolid=value;
			}
		}

		/// <summary>
		/// Both string fields start as string.Empty, so a new instance reads empty strings, not
		/// null, until set.
		/// </summary>
		private string _schoolname=string.Empty;
		/// <summary>
		/// 学校名称
		/// </summary>
		public string schoolname
		{
			get
			{
				return _schoolname;
			}
			set
			{
				_schoolname=value;
			}
		}

		private string _schoolmanager=string.Empty;
		/// <summary>
		/// 学校管理员
		/// </summary>
		public string schoolmanager
		{
			get
			{
				return _schoolmanager;
			}
			set
			{
				_schoolmanager=value;
			}
		}
	}
}
