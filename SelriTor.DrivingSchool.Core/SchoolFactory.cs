/*
 * Reads and writes branch-school rows in the Schools table through Database, mapping each row to a
 * SchoolInfo. Insert and update share GetParameters, while GetById and GetAll both pass their
 * query's first table through GetList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 分校数据访问类
	/// </summary>
	public class SchoolFactory
	{
		public static void AddSchool(SchoolInfo model)
		{
			// Only schoolname and schoolmanager are inserted; the @schoolid parameter from
			// GetParameters is bound but not referenced.
			string sql = "insert into Schools(schoolname,schoolmanager) values (@schoolname,@schoolmanager)";
			Database.ExecuteNonQuery(CommandType.Text, sql, GetParameters(model));
		}

		public static void Update(SchoolInfo model)
		{
			// Matches on schoolid; an id with no row changes nothing and raises no error.
			string sql = "update Schools set schoolname=@schoolname,schoolmanager=@schoolmanager where schoolid=@schoolid";
			Database.ExecuteNonQuery(CommandType.Text, sql, GetParameters(model));
		}

		private static SqlParameter[] GetParameters(SchoolInfo model)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@schoolname", SqlDbType.NVarChar,50),
					new SqlParameter("@schoolmanager", SqlDbType.NVarChar,50),
					new SqlParameter("@schoolid", SqlDbType.Int,4)};
			parameters[0].Value = model.schoolname;
			parameters[1].Value = model.schoolmanager;
			parameters[2].Value = model.schoolid;
			return parameters;
		}

		public static void Delete(int schoolid)
		{
			// Only the Schools row is removed; students whose schoolid refers to it are not
			// touched by this statement.
			string sql = "delete from Schools where schoolid=@schoolid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@schoolid",SqlDbType.Int,4)
			};
			parameters[0].Value = schoolid;
			Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
		}

		public static SchoolInfo GetById(int schoolid)
		{
			string sql = "select * from Schools where schoolid=@schoolid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@schoolid",SqlDbType.Int,4)
			};
			parameters[0].Value = schoolid;
			List<SchoolInfo> list = GetList(Database.ExecuteDataset(CommandType.Text, sql, parameters).Tables[0]);
			// Returns the first matching row, or null when the id is unknown.
			return list.Count > 0 ? list[0] : null;
		}

		public static List<SchoolInfo> GetAll()
		{
			return GetList(Database.ExecuteDataset(CommandType.Text, "select * from Schools order by schoolid").Tables[0]);
		}

		private static List<SchoolInfo> GetList(DataTable dt)
		{
			List<SchoolInfo> list = new List<SchoolInfo>();
			foreach (DataRow dr in dt.Rows)
			{
				SchoolInfo model = new SchoolInfo();
				// schoolid goes through int.Parse of its text, while the name columns turn NULL
				// into empty strings via ToString.
				model.schoolid = int.Parse(dr["schoolid"].ToString());
				model.schoolname = dr["schoolname"].ToString();
				model.schoolmanager = dr["schoolmanager"].ToString();
				list.Add(model);
			}
			return list;
		}
	}
}
