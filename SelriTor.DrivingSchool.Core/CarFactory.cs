/*
 * Reads and writes coach-car rows in the Cars table through Database, mapping each row to a
 * CarInfo. Add and Update both take their values from GetParameters, so the column list, the SQL
 * text and that array have to stay in step. GetById and GetAll both turn their query's first table
 * into objects through GetList. Each call opens its own connection, and nothing is cached between
 * calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 教练车数据访问类
	/// </summary>
	public class CarFactory
	{
		public static void Add(CarInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("insert into Cars(");
			strSql.Append("carno,yearcheckenddate,manager,managerpin,managerphone,manageraddress,remark)");
			strSql.Append(" values (");
			strSql.Append("@carno,@yearcheckenddate,@manager,@managerpin,@managerphone,@manageraddress,@remark)");
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		public static void Update(CarInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update Cars set ");
			strSql.Append("carno=@carno,yearcheckenddate=@yearcheckenddate,manager=@manager,managerpin=@managerpin,");
			strSql.Append("managerphone=@managerphone,manageraddress=@manageraddress,remark=@remark");
			// Keys on carid; when no row has that id the update changes nothing and no error is
			// raised.
			strSql.Append(" where carid=@carid ");
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		private static SqlParameter[] GetParameters(CarInfo model)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@carno", SqlDbType.NVarChar,50),
					new SqlParameter("@yearcheckenddate", SqlDbType.DateTime),
					new SqlParameter("@manager", SqlDbType.NVarChar,50),
					new SqlParameter("@managerpin", SqlDbType.VarChar,50),
					new SqlParameter("@managerphone", SqlDbType.VarChar,50),
					new SqlParameter("@manageraddress", SqlDbType.NVarChar,200),
					new SqlParameter("@remark", SqlDbType.NVarChar,1000),
					new SqlParameter("@carid", SqlDbType.Int,4)};
			parameters[0].Value = model.carno;
			parameters[1].Value = model.yearcheckenddate;
			parameters[2].Value = model.manager;
			parameters[3].Value = model.managerpin;
			parameters[4].Value = model.managerphone;
			parameters[5].Value = model.manageraddress;
			parameters[6].Value = model.remark;
			parameters[7].Value = model.carid;
			return parameters;
		}

		public static void Delete(int carid)
		{
			string sql = "delete from Cars where carid=@carid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@carid",SqlDbType.Int,4)
			};
			parameters[0].Value = carid;
			Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
		}

		public static CarInfo GetById(int carid)
		{
			string sql = "select * from Cars where carid=@carid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@carid",SqlDbType.Int,4)
			};
			parameters[0].Value = carid;
			List<CarInfo> list = GetList(Database.ExecuteDataset(CommandType.Text, sql, parameters).Tables[0]);
			// Only the first matching row is used; no match gives null.
			return list.Count > 0 ? list[0] : null;
		}

		public static List<CarInfo> GetAll()
		{
			return GetList(Database.ExecuteDataset(CommandType.Text, "select * from Cars order by carid").Tables[0]);
		}

		private static List<CarInfo> GetList(DataTable dt)
		{
			List<CarInfo> list = new List<CarInfo>();
			foreach (DataRow dr in dt.Rows)
			{
				CarInfo model = new CarInfo();
				// carid is read through its text form, so a NULL here would make int.Parse throw.
				model.carid = int.Parse(dr["carid"].ToString());
				// String columns go through ToString, so a NULL becomes an empty string.
				model.carno = dr["carno"].ToString();
				// A NULL yearcheckenddate leaves the CarInfo default, which is the time the object
				// was created, not an empty date.
				if (dr["yearcheckenddate"] != DBNull.Value) model.yearcheckenddate = (DateTime)dr["yearcheckenddate"];
				model.manager = dr["manager"].ToString();
				model.managerpin = dr["managerpin"].ToString();
				model.managerphone = dr["managerphone"].ToString();
				model.manageraddress = dr["manageraddress"].ToString();
				model.remark = dr["remark"].ToString();
				list.Add(model);
			}
			return list;
		}
	}
}
