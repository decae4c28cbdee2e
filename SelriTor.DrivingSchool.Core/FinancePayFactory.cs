/*
 * Stores per-student finance summaries in the FinancePays table. Each row holds a total and a debt
 * for xf and for km1 to km4, plus a paystatus. Add and Update share GetParameters, whose thirteen
 * parameters must match the column lists. Get reads one row for a given student and status, while
 * Delete removes rows by student across all statuses.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 财务主信息数据访问类，每个学员一条应收(paystatus=1)和一条应付(paystatus=2)
	/// </summary>
	public class FinancePayFactory
	{
		public static void Add(FinancePayInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("insert into FinancePays(");
			strSql.Append("studentid,xftotal,xfdebt,km1total,km1debt,km2total,km2debt,km3total,km3debt,km4total,km4debt,paystatus)");
			strSql.Append(" values (");
			strSql.Append("@studentid,@xftotal,@xfdebt,@km1total,@km1debt,@km2total,@km2debt,@km3total,@km3debt,@km4total,@km4debt,@paystatus)");
			// Inserts unconditionally; a second Add for the same student and paystatus creates
			// another row, and Get would then return only whichever comes first.
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		public static void Update(FinancePayInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update FinancePays set ");
			strSql.Append("studentid=@studentid,xftotal=@xftotal,xfdebt=@xfdebt,km1total=@km1total,km1debt=@km1debt,km2total=@km2total,km2debt=@km2debt,");
			strSql.Append("km3total=@km3total,km3debt=@km3debt,km4total=@km4total,km4debt=@km4debt,paystatus=@paystatus");
			// Matches on payid, so the model should carry the id that Get read; studentid and
			// paystatus are overwritten too.
			strSql.Append(" where payid=@payid ");
			Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), GetParameters(model));
		}

		private static SqlParameter[] GetParameters(FinancePayInfo model)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@studentid", SqlDbType.Int,4),
					new SqlParameter("@xftotal", SqlDbType.Int,4),
					new SqlParameter("@xfdebt", SqlDbType.Int,4),
					new SqlParameter("@km1total", SqlDbType.Int,4),
					new SqlParameter("@km1debt", SqlDbType.Int,4),
					new SqlParameter("@km2total", SqlDbType.Int,4),
					new SqlParameter("@km2debt", SqlDbType.Int,4),
					new SqlParameter("@km3total", SqlDbType.Int,4),
					new SqlParameter("@km3debt", SqlDbType.Int,4),
					new SqlParameter("@km4total", SqlDbType.Int,4),
					new SqlParameter("@km4debt", SqlDbType.Int,4),
					new SqlParameter("@paystatus", SqlDbType.Int,4),
					new SqlParameter("@payid", SqlDbType.Int,4)};
			parameters[0].Value = model.studentid;
			parameters[1].Value = model.xftotal;
			parameters[2].Value = model.xfdebt;
			parameters[3].Value = model.km1total;
			parameters[4].Value = model.km1debt;
			parameters[5].Value = model.km2total;
			parameters[6].Value = model.km2debt;
			parameters[7].Value = model.km3total;
			parameters[8].Value = model.km3debt;
			parameters[9].Value = model.km4total;
			parameters[10].Value = model.km4debt;
			parameters[11].Value = model.paystatus;
			parameters[12].Value = model.payid;
			return parameters;
		}

		/// <summary>
		/// 删除学员的财务主信息
		/// </summary>
		public static void Delete(int studentid)
		{
			// Filters by studentid alone, so the paystatus 1 row, the paystatus 2 row and any
			// others for that student are all removed.
			string sql = "delete from FinancePays where studentid=@studentid";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@studentid",SqlDbType.Int,4)
			};
			parameters[0].Value = studentid;
			Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
		}

		/// <summary>
		/// 取学员的应收(1)或应付(2)信息，没有时为null
		/// </summary>
		public static FinancePayInfo Get(int studentid, int paystatus)
		{
			string sql = "select * from FinancePays where studentid=@studentid and paystatus=@paystatus";
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@studentid",SqlDbType.Int,4),
				new SqlParameter("@paystatus",SqlDbType.Int,4)
			};
			parameters[0].Value = studentid;
			parameters[1].Value = paystatus;
			DataTable dt = Database.ExecuteDataset(CommandType.Text, sql, parameters).Tables[0];
			// Stays null when no row matches, which is how callers tell a missing record apart.
			FinancePayInfo model = null;
			if (dt.Rows.Count > 0)
			{
				// Takes the first row; with no order by, which row comes first among duplicates is
				// up to the server.
				DataRow dr = dt.Rows[0];
				model = new FinancePayInfo();
				// Every column is parsed from its text; a NULL becomes an empty string, and
				// int.Parse throws FormatException on it.
				model.payid = int.Parse(dr["payid"].ToString());
				model.studentid = int.Parse(dr["studentid"].ToString());
				model.xftotal = int.Parse(dr["xftotal"].ToString());
				model.xfdebt = int.Parse(dr["xfdebt"].ToString());
				model.km1total = int.Parse(dr["km1total"].ToString());
				model.km1debt = int.Parse(dr["km1debt"].ToString());
				model.km2total = int.Parse(dr["km2total"].ToString());
				model.km2debt = int.Parse(dr["km2debt"].ToString());
				model.km3total = int.Parse(dr["km3total"].ToString());
				model.km3debt = int.Parse(dr["km3debt"].ToString());
				model.km4total = int.Parse(dr["km4total"].ToString());
				model.km4debt = int.Parse(dr["km4debt"].ToString());
				model.paystatus = int.Parse(dr["paystatus"].ToString());
			}
			return model;
		}
	}
}
