/*
 * Runs SQL against the database named by SiteConfig, opening a fresh connection per call and
 * disposing it before returning. Both public methods build their command through PrepareCommand,
 * which attaches the caller's own SqlParameter objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 数据库访问帮助类
	/// </summary>
	public class Database
	{
		/// <summary>
		/// 执行不返回结果集的语句，返回受影响的行数
		/// </summary>
		public static int ExecuteNonQuery(CommandType commandType, string commandText, params SqlParameter[] parameters)
		{
			using (SqlConnection conn = new SqlConnection(SiteConfig.Instance().DBConnectionstring))
			{
				SqlCommand cmd = PrepareCommand(conn, commandType, commandText, parameters);
				conn.Open();
				int rows = cmd.ExecuteNonQuery();
				// 参数数组会被调用方重复使用，执行后从命令中移除
				cmd.Parameters.Clear();
				return rows;
			}
		}

		/// <summary>
		/// 执行查询，返回数据集
		/// </summary>
		public static DataSet ExecuteDataset(CommandType commandType, string commandText, params SqlParameter[] parameters)
		{
			using (SqlConnection conn = new SqlConnection(SiteConfig.Instance().DBConnectionstring))
			{
				SqlCommand cmd = PrepareCommand(conn, commandType, commandText, parameters);
				DataSet ds = new DataSet();
				SqlDataAdapter adapter = new SqlDataAdapter(cmd);
				// Fill opens the closed connection itself and closes it afterwards, which is why
				// this method has no Open call.
				adapter.Fill(ds);
				cmd.Parameters.Clear();
				return ds;
			}
		}

		private static SqlCommand PrepareCommand(SqlConnection conn, CommandType commandType, string commandText, SqlParameter[] parameters)
		{
			SqlCommand cmd = new SqlCommand(commandText, conn);
			cmd.CommandType = commandType;
			if (parameters != null)
			{
				foreach (SqlParameter p in parameters)
				{
					// ADO.NET treats a parameter whose Value is null as not supplied; switching to
					// DBNull sends SQL NULL instead. This changes the caller's parameter object in
					// place.
					if (p.Value == null) p.Value = DBNull.Value;
					cmd.Parameters.Add(p);
				}
			}
			return cmd;
		}
	}
}
