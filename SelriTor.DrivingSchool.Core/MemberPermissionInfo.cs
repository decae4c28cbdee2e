/*
 * Holds fourteen permission flags for one administrator, all false by default, so a member has no
 * rights until flags are set or loaded. Each property maps one-to-one to the Members bit column of
 * the same name in lower case, through MemberFactory's GetParameters and GetList.
 */
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 管理员权限数据层对象
	/// </summary>
	public class MemberPermissionInfo
	{
		public MemberPermissionInfo()
		{}
		#region Model
		/// <summary>
		/// The three student flags keep add, update and delete rights separate, so each can be
		/// granted on its own.
		/// </summary>
		private bool _AddStudentInfo=false;
		/// <summary>
		/// 添加学员
		/// </summary>
		public bool AddStudentInfo
		{
			set{ _AddStudentInfo=value;}
			get{return _AddStudentInfo;}
		}
		private bool _UpdateStudentInfo=false;
		/// <summary>
		/// 修改学员
		/// </summary>
		public bool UpdateStudentInfo
		{
			set{ _UpdateStudentInfo=value;}
			get{return _UpdateStudentInfo;}
		}
		private bool _DeleteStudentInfo=false;
		/// <summary>
		/// 删除学员
		/// </summary>
		public bool DeleteStudentInfo
		{
			set{ _DeleteStudentInfo=value;}
			get{return _DeleteStudentInfo;}
		}
		private bool _SchoolManage=false;
		/// <summary>
		/// 分校管理
		/// </summary>
		public bool SchoolManage
		{
			set{ _SchoolManage=value;}
			get{return _SchoolManage;}
		}
		private bool _CarManage=false;
		/// <summary>
		/// 教练车管理
		/// </summary>
		public bool CarManage
		{
			set{ _CarManage=value;}
			get{return _CarManage;}
		}
		private bool _PostToCheguan=false;
		/// <summary>
		/// 送车管所受理
		/// </summary>
		public bool PostToCheguan
		{
			set{ _PostToCheguan=value;}
			get{return _PostToCheguan;}
		}
		private bool _ExamManage=false;
		/// <summary>
		/// 考试预约
		/// </summary>
		public bool ExamManage
		{
			set{ _ExamManage=value;}
			get{return _ExamManage;}
		}
		private bool _ScoreManage=false;
		/// <summary>
		/// 成绩录入
		/// </summary>
		public bool ScoreManage
		{
			set{ _ScoreManage=value;}
			get{return _ScoreManage;}
		}
		/// <summary>
		/// FinanceXf and FinanceKm1 to FinanceKm4 follow the same tuition-plus-four-subjects split
		/// as kmstatus 0 to 4 in the finance rows and the xf and km1 to km4 fields of
		/// FinanceStatInfo.
		/// </summary>
		private bool _FinanceXf=false;
		/// <summary>
		/// 学费收款
		/// </summary>
		public bool FinanceXf
		{
			set{ _FinanceXf=value;}
			get{return _FinanceXf;}
		}
		private bool _FinanceKm1=false;
		/// <summary>
		/// 科目一业务费
		/// </summary>
		public bool FinanceKm1
		{
			set{ _FinanceKm1=value;}
			get{return _FinanceKm1;}
		}
		private bool _FinanceKm2=false;
		/// <summary>
		/// 科目二业务费
		/// </summary>
		public bool FinanceKm2
		{
			set{ _FinanceKm2=value;}
			get{return _FinanceKm2;}
		}
		private bool _FinanceKm3=false;
		/// <summary>
		/// 科目三业务费
		/// </summary>
		public bool FinanceKm3
		{
			set{ _FinanceKm3=value;}
			get{return _FinanceKm3;}
		}
		private bool _FinanceKm4=false;
		/// <summary>
		/// 科目四业务费
		/// </summary>
		public bool FinanceKm4
		{
			set{ _FinanceKm4=value;}
			get{return _FinanceKm4;}
		}
		/// <summary>
		/// Renaming a property here needs no SQL change, but renaming a column means editing
		/// MemberFactory's SQL text, parameter names and GetList.
		/// </summary>
		private bool _MemberManage=false;
		/// <summary>
		/// 管理员管理
		/// </summary>
		public bool MemberManage
		{
			set{ _MemberManage=value;}
			get{return _MemberManage;}
		}
		#endregion Model
	}
}
