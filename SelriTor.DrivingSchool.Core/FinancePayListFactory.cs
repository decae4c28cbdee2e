/*
 * Stores and reads payment records in the FinancePayLists table. Each record is tied to a student
 * and carries an amount, a date and two integer status codes. Add inserts one record, and Delete
 * removes all of a student's records at once. Get fetches one record by its own paylistid, and
 * GetAll filters a student's records by both status codes. All four use parameterized SQL through
 * the shared Database helper.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core {
    /// <summary>
    /// FinancePayListInfo数据访问类

    /// </summary>
    public class FinancePayListFactory {
        /// <summary>
        /// paylistid is not among the inserted columns, so its value is left to the database, and
        /// this method does not return it.
        /// </summary>
        public static void Add(FinancePayListInfo model) {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into FinancePayLists(");
            strSql.Append("studentid,payment,paydate,paystatus,kmstatus)");
            strSql.Append(" values (");
            strSql.Append("@studentid,@payment,@paydate,@paystatus,@kmstatus)");
            SqlParameter[] parameters = {
					new SqlParameter("@studentid", SqlDbType.Int,4),
					new SqlParameter("@payment", SqlDbType.Int,4),
					new SqlParameter("@paydate", SqlDbType.DateTime),
					new SqlParameter("@paystatus", SqlDbType.Int,4),
					new SqlParameter("@kmstatus", SqlDbType.Int,4)};
            parameters[0].Value = model.studentid;
            parameters[1].Value = model.payment;
            parameters[2].Value = model.paydate;
            parameters[3].Value = model.paystatus;
            parameters[4].Value = model.kmstatus;

            Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), parameters);
        }

        /// <summary>
        /// Matches on studentid rather than paylistid, so one statement removes every payment
        /// record of that student.
        /// </summary>
        public static void Delete(int studentid) {
            string sql = "delete from FinancePayLists where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = studentid;
            Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// Returns null when no record has this paylistid. The integer columns are rebuilt with
        /// int.Parse and paydate with DateTime.Parse from the column text, so a NULL in any of them
        /// throws.
        /// </summary>
        public static FinancePayListInfo Get(int paylistid) {
            string sql = "select * from FinancePayLists where paylistid=@paylistid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@paylistid",SqlDbType.Int,4)
            };
            parameters[0].Value = paylistid;
            DataTable dt = Database.ExecuteDataset(CommandType.Text,sql,parameters).Tables[0];
            FinancePayListInfo model = null;
            if (dt.Rows.Count > 0) {
                DataRow dr = dt.Rows[0];
                model = new FinancePayListInfo();
                model.paylistid = int.Parse(dr["paylistid"].ToString());
                model.payment = int.Parse(dr["payment"].ToString());
                model.paystatus = int.Parse(dr["paystatus"].ToString());
                model.studentid = int.Parse(dr["studentid"].ToString());
                model.kmstatus = int.Parse(dr["kmstatus"].ToString());
                model.paydate = DateTime.Parse(dr["paydate"].ToString());
            }
            return model;
        }

        public static List<FinancePayListInfo> GetAll(int studentid,int paystatus,int kmstatus) {
            // All three conditions must hold, so a record is returned only when both status codes
            // match exactly. When no row matches, the result is an empty list, not null.
            string sql = "select * from FinancePayLists where studentid=@studentid and paystatus=@paystatus and kmstatus=@kmstatus";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4),
                new SqlParameter("@paystatus",SqlDbType.Int,4),
                new SqlParameter("@kmstatus",SqlDbType.Int,4)
            };
            parameters[0].Value = studentid;
            parameters[1].Value = paystatus;
            parameters[2].Value = kmstatus;
            DataTable dt = Database.ExecuteDataset(CommandType.Text, sql,parameters).Tables[0];
            List<FinancePayListInfo> list = new List<FinancePayListInfo>();
            FinancePayListInfo model = null;
            // Rows are added in whatever order the query returns them, since the SELECT has no
            // ORDER BY.
            foreach (DataRow dr in dt.Rows) {
                model = new FinancePayListInfo();
                model.paylistid = int.Parse(dr["paylistid"].ToString());
                model.payment = int.Parse(dr["payment"].ToString());
                model.paystatus = int.Parse(dr["paystatus"].ToString());
                model.studentid = int.Parse(dr["studentid"].ToString());
                model.kmstatus = int.Parse(dr["kmstatus"].ToString());
                model.paydate = DateTime.Parse(dr["paydate"].ToString());
                list.Add(model);
            }
            return list;
        }
    }
}
