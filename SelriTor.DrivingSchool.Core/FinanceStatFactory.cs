/*
 * Totals the FinancePayLists amounts by kmstatus and paystatus over a date range, optionally
 * limited to one school's students, and spreads the grouped sums into the matching FinanceStatInfo
 * fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 财务统计数据访问类
	/// </summary>
	public class FinanceStatFactory
	{
		/// <summary>
		/// 统计从开始日到结束日(含当天)各科目已收、已付的金额，schoolid为0时统计所有分校
		/// </summary>
		public static FinanceStatInfo GetPayStat(DateTime startdate, DateTime enddate, int schoolid)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select kmstatus,paystatus,sum(payment) as total from FinancePayLists");
			strSql.Append(" where paydate>=@startdate and paydate<@enddate");
			if (schoolid != 0)
			{
				strSql.Append(" and studentid in (select studentid from Students where schoolid=@schoolid)");
			}
			strSql.Append(" group by kmstatus,paystatus");
			SqlParameter[] parameters = {
					new SqlParameter("@startdate", SqlDbType.DateTime),
					new SqlParameter("@enddate", SqlDbType.DateTime),
					new SqlParameter("@schoolid", SqlDbType.Int,4)};
			parameters[0].Value = startdate.Date;
			// The start is cut to midnight and the end is moved to the next midnight with a strict
			// <, so a range from 15:30 on day D to 09:00 on day E covers all of D through all of
			// E.
			parameters[1].Value = enddate.Date.AddDays(1);
			parameters[2].Value = schoolid;

			FinanceStatInfo info = new FinanceStatInfo();
			DataTable dt = Database.ExecuteDataset(CommandType.Text, strSql.ToString(), parameters).Tables[0];
			foreach (DataRow dr in dt.Rows)
			{
				int total = Convert.ToInt32(dr["total"]);
				// Any paystatus other than 1 is counted as paid out. kmstatus values outside 0 to
				// 4 match no case and are dropped, and pairs with no payments leave their fields
				// at 0.
				bool yishou = Convert.ToInt32(dr["paystatus"]) == 1;
				switch (Convert.ToInt32(dr["kmstatus"]))
				{
					case 0:
						if (yishou) info.xfyishou = total; else info.xfyifu = total;
						break;
					case 1:
						if (yishou) info.km1yishou = total; else info.km1yifu = total;
						break;
					case 2:
						if (yishou) info.km2yishou = total; else info.km2yifu = total;
						break;
					case 3:
						if (yishou) info.km3yishou = total; else info.km3yifu = total;
						break;
					case 4:
						if (yishou) info.km4yishou = total; else info.km4yifu = total;
						break;
				}
			}
			return info;
		}
	}
}
