/*
 * Maps administrators between MemberInfo, with its nested MemberPermissionInfo, and the Members
 * table, where every permission is its own bit column. AddMember and UpdateMember share
 * GetParameters, which flattens both objects into twenty parameters in a fixed order, and GetList
 * reverses that mapping for reads. Lookup and deletion go by membername, while updates go by
 * memberid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 管理员数据访问类，权限保存在 Members 表的各个权限列中
	/// </summary>
	public class MemberFactory
	{
		public static void AddMember(MemberInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("insert into Members(");
			// The column list and the values list are matched by position; both have nineteen
			// entries and leave out memberid.
			strSql.Append("membername,memberpwd,jobname,isfobiden,userstyle,addstudentinfo,updatestudentinfo,deletestudentinfo,schoolmanage,carmanage,posttocheguan,exammanage,scoremanage,financexf,financekm1,financekm2,financekm3,financekm4,membermanage)");
			strSql.Append(" values (");
			strSql.Append("@membername,@memberpwd,@jobname,@isfobiden,@userstyle,@addstudentinfo,@updatestudentinfo,@deletestudentinfo,@schoolmanage,@carmanage,@posttocheguan,@exammanage,@scoremanage,@financexf,@financekm1,@financekm2,@financekm3,@financekm4,@membermanage)");
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		/// <summary>
		/// Rewrites every column, including memberpwd, so the model must already hold the stored
		/// password value or the saved one is replaced.
		/// </summary>
		public static void UpdateMember(MemberInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update Members set ");
			strSql.Append("membername=@membername,memberpwd=@memberpwd,jobname=@jobname,isfobiden=@isfobiden,userstyle=@userstyle,");
			strSql.Append("addstudentinfo=@addstudentinfo,updatestudentinfo=@updatestudentinfo,deletestudentinfo=@deletestudentinfo,schoolmanage=@schoolmanage,");
			strSql.Append("carmanage=@carmanage,posttocheguan=@posttocheguan,exammanage=@exammanage,scoremanage=@scoremanage,financexf=@financexf,");
			strSql.Append("financekm1=@financekm1,financekm2=@financekm2,financekm3=@financekm3,financekm4=@financekm4,membermanage=@membermanage");
			strSql.Append(" where memberid=@memberid ");
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		private static SqlParameter[] GetParameters(MemberInfo model)
		{
			// Permission is dereferenced below. MemberInfo starts with an instance, but its setter
			// would accept null and cause a NullReferenceException here.
			MemberPermissionInfo mp = model.Permission;
			SqlParameter[] parameters = {
					new SqlParameter("@membername", SqlDbType.NVarChar,50),
					new SqlParameter("@memberpwd", SqlDbType.VarChar,50),
					new SqlParameter("@jobname", SqlDbType.NVarChar,50),
					new SqlParameter("@isfobiden", SqlDbType.Bit),
					new SqlParameter("@userstyle", SqlDbType.VarChar,50),
					new SqlParameter("@addstudentinfo", SqlDbType.Bit),
					new SqlParameter("@updatestudentinfo", SqlDbType.Bit),
					new SqlParameter("@deletestudentinfo", SqlDbType.Bit),
					new SqlParameter("@schoolmanage", SqlDbType.Bit),
					new SqlParameter("@carmanage", SqlDbType.Bit),
					new SqlParameter("@posttocheguan", SqlDbType.Bit),
					new SqlParameter("@exammanage", SqlDbType.Bit),
					new SqlParameter("@scoremanage", SqlDbType.Bit),
					new SqlParameter("@financexf", SqlDbType.Bit),
					new SqlParameter("@financekm1", SqlDbType.Bit),
					new SqlParameter("@financekm2", SqlDbType.Bit),
					new SqlParameter("@financekm3", SqlDbType.Bit),
					new SqlParameter("@financekm4", SqlDbType.Bit),
					new SqlParameter("@membermanage", SqlDbType.Bit),
					new SqlParameter("@memberid", SqlDbType.Int,4)};
			// Indexes must match the array order above. Adding a permission means changing both
			// SQL statements, the array, these assignments and GetList.
			parameters[0].Value = model.Membername;
			parameters[1].Value = model.Memberpwd;
			parameters[2].Value = model.JobName;
			parameters[3].Value = model.IsFobiden;
			parameters[4].Value = model.UserStyle;
			parameters[5].Value = mp.AddStudentInfo;
			parameters[6].Value = mp.UpdateStudentInfo;
			parameters[7].Value = mp.DeleteStudentInfo;
			parameters[8].Value = mp.SchoolManage;
			parameters[9].Value = mp.CarManage;
			parameters[10].Value = mp.PostToCheguan;
			parameters[11].Value = mp.ExamManage;
			parameters[12].Value = mp.ScoreManage;
			parameters[13].Value = mp.FinanceXf;
			parameters[14].Value = mp.FinanceKm1;
			parameters[15].Value = mp.FinanceKm2;
			parameters[16].Value = mp.FinanceKm3;
			parameters[17].Value = mp.FinanceKm4;
			parameters[18].Value = mp.MemberManage;
			// @memberid is sent with both statements but is referenced only by UpdateMember's
			// where clause.
			parameters[19].Value = model.Memberid;
			return parameters;
		}

		public static void DeleteMember(string membername)
		{
			// Removes every row with this name, so the account name acts as the key here rather
			// than memberid.
			string sql = "delete from Members where membername=@membername";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@membername",SqlDbType.NVarChar,50)
			};
			parameters[0].Value = membername;
			Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
		}

		public static MemberInfo GetMemberByMembername(string membername)
		{
			string sql = "select * from Members where membername=@membername";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@membername",SqlDbType.NVarChar,50)
			};
			parameters[0].Value = membername;
			List<MemberInfo> list = GetList(Database.ExecuteDataset(CommandType.Text, sql, parameters).Tables[0]);
			// Returns the first matching row or null; PageBase treats null as no logged-in member.
			return list.Count > 0 ? list[0] : null;
		}

		public static List<MemberInfo> GetAll()
		{
			// Sorted by memberid so lists come back in a stable order.
			return GetList(Database.ExecuteDataset(CommandType.Text, "select * from Members order by memberid").Tables[0]);
		}

		private static List<MemberInfo> GetList(DataTable dt)
		{
			List<MemberInfo> list = new List<MemberInfo>();
			foreach (DataRow dr in dt.Rows)
			{
				MemberInfo model = new MemberInfo();
				// memberid is parsed from text, so a NULL would make int.Parse throw.
				model.Memberid = int.Parse(dr["memberid"].ToString());
				model.Membername = dr["membername"].ToString();
				model.Memberpwd = dr["memberpwd"].ToString();
				model.JobName = dr["jobname"].ToString();
				// Bit columns are unboxed straight to bool; a NULL arrives as DBNull and the cast
				// throws InvalidCastException.
				model.IsFobiden = (bool)dr["isfobiden"];
				model.UserStyle = dr["userstyle"].ToString();
				// Fills the Permission object that MemberInfo already created instead of
				// allocating a new one.
				MemberPermissionInfo mp = model.Permission;
				mp.AddStudentInfo = (bool)dr["addstudentinfo"];
				mp.UpdateStudentInfo = (bool)dr["updatestudentinfo"];
				mp.DeleteStudentInfo = (bool)dr["deletestudentinfo"];
				mp.SchoolManage = (bool)dr["schoolmanage"];
				mp.CarManage = (bool)dr["carmanage"];
				mp.PostToCheguan = (bool)dr["posttocheguan"];
				mp.ExamManage = (bool)dr["exammanage"];
				mp.ScoreManage = (bool)dr["scoremanage"];
				mp.FinanceXf = (bool)dr["financexf"];
				mp.FinanceKm1 = (bool)dr["financekm1"];
				mp.FinanceKm2 = (bool)dr["financekm2"];
				mp.FinanceKm3 = (bool)dr["financekm3"];
				mp.FinanceKm4 = (bool)dr["financekm4"];
				mp.MemberManage = (bool)dr["membermanage"];
				list.Add(model);
			}
			return list;
		}
	}
}
