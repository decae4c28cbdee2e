namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 考试信息数据层对象，日期为1970年起的秒数，0为未预约
	/// </summary>
	public class ExamInfo
	{
		public ExamInfo()
		{}
		#region Model
		/// <summary>
		/// Every field defaults to 0 or empty, so a new object reads as no attempts, no booking and
		/// no result.
		/// </summary>
		private int _studentid=0;
		/// <summary>
		/// 学员ID
		/// </summary>
		public int studentid
		{
			set{ _studentid=value;}
			get{return _studentid;}
		}
		private string _studentname=string.Empty;
		/// <summary>
		/// 学员姓名
		/// </summary>
		public string studentname
		{
			set{ _studentname=value;}
			get{return _studentname;}
		}
		/// <summary>
		/// Raised by one for each time this student is included in BatchUpdateKM1Times.
		/// </summary>
		private int _km1times=0;
		/// <summary>
		/// 科目一考试次数
		/// </summary>
		public int km1times
		{
			set{ _km1times=value;}
			get{return _km1times;}
		}
		/// <summary>
		/// Holds seconds since 1970 in a 32-bit int, so 86400 is one day after the start. 0 is
		/// reserved for not booked.
		/// </summary>
		private int _km1date=0;
		/// <summary>
		/// 科目一考试日期
		/// </summary>
		public int km1date
		{
			set{ _km1date=value;}
			get{return _km1date;}
		}
		/// <summary>
		/// Defaults to 0, so a new object reads as having no result.
		/// </summary>
		private int _km1score=0;
		/// <summary>
		/// 科目一成绩 0无 1及格 2不及格
		/// </summary>
		public int km1score
		{
			set{ _km1score=value;}
			get{return _km1score;}
		}
		private int _km2times=0;
		/// <summary>
		/// 科目二考试次数
		/// </summary>
		public int km2times
		{
			set{ _km2times=value;}
			get{return _km2times;}
		}
		private int _km2date=0;
		/// <summary>
		/// 科目二考试日期
		/// </summary>
		public int km2date
		{
			set{ _km2date=value;}
			get{return _km2date;}
		}
		private int _km2score=0;
		/// <summary>
		/// 科目二成绩 0无 1及格 2不及格
		/// </summary>
		public int km2score
		{
			set{ _km2score=value;}
			get{return _km2score;}
		}
		private int _km3times=0;
		/// <summary>
		/// 科目三考试次数
		/// </summary>
		public int km3times
		{
			set{ _km3times=value;}
			get{return _km3times;}
		}
		private int _km3date=0;
		/// <summary>
		/// 科目三考试日期
		/// </summary>
		public int km3date
		{
			set{ _km3date=value;}
			get{return _km3date;}
		}
		private int _km3score=0;
		/// <summary>
		/// 科目三成绩 0无 1及格 2不及格
		/// </summary>
		public int km3score
		{
			set{ _km3score=value;}
			get{return _km3score;}
		}
		private int _km4times=0;
		/// <summary>
		/// 科目四考试次数
		/// </summary>
		public int km4times
		{
			set{ _km4times=value;}
			get{return _km4times;}
		}
		private int _km4date=0;
		/// <summary>
		/// 科目四考试日期
		/// </summary>
		public int km4date
		{
			set{ _km4date=value;}
			get{return _km4date;}
		}
		private int _km4score=0;
		/// <summary>
		/// 科目四成绩 0无 1及格 2不及格
		/// </summary>
		public int km4score
		{
			set{ _km4score=value;}
			get{return _km4score;}
		}
		#endregion Model
	}
}
