/*
 * Reads and writes Students rows for StudentInfo objects through the Database helper, with
 * parameterised SQL for insert, update, delete and single lookup. Add and Update share
 * GetParameters, which maps every model field to a named parameter. Every read, single or paged,
 * turns rows back into objects through GetModel. Paging goes through the proc_listPage stored
 * procedure on its own connection; it takes a caller-built condition and returns the total row
 * count by reference.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 学员信息数据访问类
	/// </summary>
	public class StudentFactory
	{
		/// <summary>
		/// 添加学员，返回新的学员ID
		/// </summary>
		public static int Add(StudentInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("insert into Students(");
			strSql.Append("studentno,studentname,signupdate,cityarea,schoolid,cartype,studentpin,address,phone,postcode,ismoto,motoenddate,juzhucode,introducer,xuefei,photopath,remark,ispostto)");
			strSql.Append(" values (");
			strSql.Append("@studentno,@studentname,@signupdate,@cityarea,@schoolid,@cartype,@studentpin,@address,@phone,@postcode,@ismoto,@motoenddate,@juzhucode,@introducer,@xuefei,@photopath,@remark,@ispostto)");
			// This is sent in the same batch, so the dataset's first table holds the new identity
			// value, which Add reads from the first cell and converts to int.
			strSql.Append(";select @@IDENTITY");
			DataSet ds = Database.ExecuteDataset(CommandType.Text, strSql.ToString(), GetParameters(model));
			return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
		}

		/// <summary>
		/// 修改学员
		/// </summary>
		public static void Update(StudentInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update Students set ");
			strSql.Append("studentno=@studentno,studentname=@studentname,signupdate=@signupdate,cityarea=@cityarea,schoolid=@schoolid,cartype=@cartype,");
			strSql.Append("studentpin=@studentpin,address=@address,phone=@phone,postcode=@postcode,ismoto=@ismoto,motoenddate=@motoenddate,");
			strSql.Append("juzhucode=@juzhucode,introducer=@introducer,xuefei=@xuefei,photopath=@photopath,remark=@remark,ispostto=@ispostto");
			// Update matches on @studentid, so the model must carry the id it was read with; an id
			// with no row updates zero rows.
			strSql.Append(" where studentid=@studentid ");
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		private static SqlParameter[] GetParameters(StudentInfo model)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@studentno", SqlDbType.VarChar,50),
					new SqlParameter("@studentname", SqlDbType.NVarChar,50),
					new SqlParameter("@signupdate", SqlDbType.DateTime),
					new SqlParameter("@cityarea", SqlDbType.NVarChar,20),
					new SqlParameter("@schoolid", SqlDbType.Int,4),
					new SqlParameter("@cartype", SqlDbType.VarChar,20),
					new SqlParameter("@studentpin", SqlDbType.VarChar,50),
					new SqlParameter("@address", SqlDbType.NVarChar,200),
					new SqlParameter("@phone", SqlDbType.VarChar,50),
					new SqlParameter("@postcode", SqlDbType.VarChar,20),
					new SqlParameter("@ismoto", SqlDbType.Bit),
					new SqlParameter("@motoenddate", SqlDbType.DateTime),
					new SqlParameter("@juzhucode", SqlDbType.VarChar,50),
					new SqlParameter("@introducer", SqlDbType.NVarChar,50),
					new SqlParameter("@xuefei", SqlDbType.NVarChar,50),
					new SqlParameter("@photopath", SqlDbType.NVarChar,200),
					new SqlParameter("@remark", SqlDbType.NVarChar,1000),
					new SqlParameter("@ispostto", SqlDbType.Bit),
					new SqlParameter("@studentid", SqlDbType.Int,4)};
			parameters[0].Value = model.studentno;
			parameters[1].Value = model.studentname;
			parameters[2].Value = model.signupdate;
			parameters[3].Value = model.cityarea;
			parameters[4].Value = model.schoolid;
			parameters[5].Value = model.cartype;
			parameters[6].Value = model.studentpin;
			parameters[7].Value = model.address;
			parameters[8].Value = model.phone;
			parameters[9].Value = model.postcode;
			parameters[10].Value = model.ismoto;
			// motoenddate is written even when ismoto is false; a model that never set it carries
			// the StudentInfo default, the time the model was created.
			parameters[11].Value = model.motoenddate;
			parameters[12].Value = model.juzhucode;
			parameters[13].Value = model.introducer;
			parameters[14].Value = model.xuefei;
			parameters[15].Value = model.photopath;
			parameters[16].Value = model.remark;
			parameters[17].Value = model.ispostto;
			parameters[18].Value = model.studentid;
			return parameters;
		}

		/// <summary>
		/// 删除学员
		/// </summary>
		public static void Delete(int studentid)
		{
			string sql = "delete from Students where studentid=@studentid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@studentid",SqlDbType.Int,4)
			};
			parameters[0].Value = studentid;
			Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
		}

		/// <summary>
		/// 批量设置是否已送车管所受理
		/// </summary>
		public static void UpdateIsPostTo(List<int> ids, bool ispostto)
		{
			string sql = "update Students set ispostto=@ispostto where studentid=@studentid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@ispostto",SqlDbType.Bit),
				new SqlParameter("@studentid",SqlDbType.Int,4)
			};
			parameters[0].Value = ispostto;
			// Runs one statement per id, changing only the id value in the shared parameter array.
			// An empty list runs nothing. With no transaction, a failure stops the loop with the
			// earlier ids already changed.
			foreach (int id in ids)
			{
				parameters[1].Value = id;
				Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
			}
		}

		public static StudentInfo GetById(int studentid)
		{
			string sql = "select * from Students where studentid=@studentid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@studentid",SqlDbType.Int,4)
			};
			parameters[0].Value = studentid;
			DataTable dt = Database.ExecuteDataset(CommandType.Text, sql, parameters).Tables[0];
			// Returns null when no row has this id.
			return dt.Rows.Count > 0 ? GetModel(dt.Rows[0]) : null;
		}

		/// <summary>
		/// 数据分页
		/// </summary>
		/// <param name="whereSql">由业务层自行构成的条件，以" and"开头</param>
		/// <param name="pageIndex">当前的页索引</param>
		/// <param name="pageSize">每页显示几条记录</param>
		/// <param name="totalCount">总共有多少条记录</param>
		public static List<StudentInfo> GetListByPaging(string whereSql, int pageIndex, int pageSize, ref int totalCount)
		{
			List<StudentInfo> result = new List<StudentInfo>();
			// The command is built here rather than through Database because its output parameter
			// @Counts is read back at the end.
			using (SqlConnection Cnn = new SqlConnection(SiteConfig.Instance().DBConnectionstring))
			{
				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = Cnn;
				myCommand.CommandType = System.Data.CommandType.StoredProcedure;
				myCommand.CommandText = "proc_listPage";
				myCommand.Parameters.Add("@tblName", System.Data.SqlDbType.NVarChar).Value = "Students";
				myCommand.Parameters.Add("@fldName", System.Data.SqlDbType.NVarChar).Value = "*";
				myCommand.Parameters.Add("@pageSize", System.Data.SqlDbType.Int).Value = pageSize;
				myCommand.Parameters.Add("@page", System.Data.SqlDbType.Int).Value = pageIndex;
				// @pageCount is requested as output but never read; only @Counts reaches the
				// caller.
				myCommand.Parameters.Add("@pageCount", System.Data.SqlDbType.Int).Direction = ParameterDirection.Output;
				myCommand.Parameters.Add("@Counts", System.Data.SqlDbType.Int).Direction = ParameterDirection.Output;
				myCommand.Parameters.Add("@fldSort", System.Data.SqlDbType.NVarChar).Value = "studentid";
				// With @Sort 1 on studentid, FactoryTests expects the highest id, the newest
				// student, on page 1.
				myCommand.Parameters.Add("@Sort", System.Data.SqlDbType.Bit).Value = 1;
				// whereSql reaches the procedure as text, so it must be a whole condition starting
				// with " and"; the tests build one such as " and ismoto=1 and datediff(...) < 30
				// ".
				myCommand.Parameters.Add("@strCondition", System.Data.SqlDbType.NVarChar).Value = whereSql;
				myCommand.Parameters.Add("@ID", System.Data.SqlDbType.NVarChar).Value = "studentid";
				myCommand.Parameters.Add("@Dist", System.Data.SqlDbType.Bit).Value = 0;
				Cnn.Open();
				DataTable dt = new DataTable();
				// The reader is closed at the end of this block before @Counts is read; ADO.NET
				// fills output parameters only after the reader is closed.
				using (SqlDataReader dr = myCommand.ExecuteReader())
				{
					dt.Load(dr);
				}
				foreach (DataRow row in dt.Rows)
				{
					result.Add(GetModel(row));
				}
				// totalCount is overwritten, so the value passed in by ref is ignored.
				totalCount = Convert.ToInt32(myCommand.Parameters["@Counts"].Value);
			}
			return result;
		}

		private static StudentInfo GetModel(DataRow dr)
		{
			StudentInfo model = new StudentInfo();
			// DBNull.ToString() gives an empty string, which int.Parse rejects, so a null
			// studentid or schoolid fails the whole read; the (bool) casts of ismoto and ispostto
			// also throw on DBNull.
			model.studentid = int.Parse(dr["studentid"].ToString());
			model.studentno = dr["studentno"].ToString();
			model.studentname = dr["studentname"].ToString();
			// A null date leaves the StudentInfo default, the moment the model was built.
			if (dr["signupdate"] != DBNull.Value) model.signupdate = (DateTime)dr["signupdate"];
			model.cityarea = dr["cityarea"].ToString();
			model.schoolid = int.Parse(dr["schoolid"].ToString());
			model.cartype = dr["cartype"].ToString();
			model.studentpin = dr["studentpin"].ToString();
			model.address = dr["address"].ToString();
			model.phone = dr["phone"].ToString();
			model.postcode = dr["postcode"].ToString();
			model.ismoto = (bool)dr["ismoto"];
			if (dr["motoenddate"] != DBNull.Value) model.motoenddate = (DateTime)dr["motoenddate"];
			model.juzhucode = dr["juzhucode"].ToString();
			model.introducer = dr["introducer"].ToString();
			model.xuefei = dr["xuefei"].ToString();
			model.photopath = dr["photopath"].ToString();
			model.remark = dr["remark"].ToString();
			model.ispostto = (bool)dr["ispostto"];
			return model;
		}
	}
}
