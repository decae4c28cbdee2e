/*
 * Reads and writes rows of the Exams table, one row per student keyed by studentid. Each row holds
 * an attempt count, a date value and a score for each of four subjects, km1 to km4, all stored as
 * integers. Add, Update, Delete and Get build parameterized SQL and hand it to the shared Database
 * helper. GetListByPaging opens its own connection and calls the stored procedure proc_listPage
 * instead. The batch methods apply one value, or one increment, to many students by running one
 * UPDATE per id. Only Add creates a row, so it must run before Update, Get or any batch method can
 * affect a student.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
namespace SelriTor.DrivingSchool.Core
{
	/// <summary>
	/// 考试信息数据访问类

	/// </summary>
	public class ExamFactory
	{
        #region

        /// <summary>
        /// 添加基础信息
        /// </summary>
        public static void Add(ExamInfo model)
        {
            // Inserts one row using the caller's studentid rather than a key generated by the
            // database, so the id must already identify the student. A null model throws
            // NullReferenceException at the first property read.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Exams(");
            strSql.Append("studentid,studentname,km1times,km1date,km1score,km2times,km2date,km2score,km3times,km3date,km3score,km4times,km4date,km4score)");
            strSql.Append(" values (");
            strSql.Append("@studentid,@studentname,@km1times,@km1date,@km1score,@km2times,@km2date,@km2score,@km3times,@km3date,@km3score,@km4times,@km4date,@km4score)");
            // The order of this array fixes the indexes used by the Value assignments below. Index
            // 0 is studentid and index 1 is studentname. Then come times, date and score for each
            // subject in turn, ending with km4score at index 13.
            SqlParameter[] parameters = {
					new SqlParameter("@studentid", SqlDbType.Int,4),
					new SqlParameter("@studentname", SqlDbType.VarChar,50),
					new SqlParameter("@km1times", SqlDbType.Int,4),
					new SqlParameter("@km1date", SqlDbType.Int,4),
					new SqlParameter("@km1score", SqlDbType.Int,4),
					new SqlParameter("@km2times", SqlDbType.Int,4),
					new SqlParameter("@km2date", SqlDbType.Int,4),
					new SqlParameter("@km2score", SqlDbType.Int,4),
					new SqlParameter("@km3times", SqlDbType.Int,4),
					new SqlParameter("@km3date", SqlDbType.Int,4),
					new SqlParameter("@km3score", SqlDbType.Int,4),
					new SqlParameter("@km4times", SqlDbType.Int,4),
					new SqlParameter("@km4date", SqlDbType.Int,4),
					new SqlParameter("@km4score", SqlDbType.Int,4)};
            // Values are matched to parameters by position, not by name. Inserting an entry into
            // the array above shifts every later index, and the same shift must be made in these
            // assignments.
            parameters[0].Value = model.studentid;
            parameters[1].Value = model.studentname;
            parameters[2].Value = model.km1times;
            parameters[3].Value = model.km1date;
            parameters[4].Value = model.km1score;
            parameters[5].Value = model.km2times;
            parameters[6].Value = model.km2date;
            parameters[7].Value = model.km2score;
            parameters[8].Value = model.km3times;
            parameters[9].Value = model.km3date;
            parameters[10].Value = model.km3score;
            parameters[11].Value = model.km4times;
            parameters[12].Value = model.km4date;
            parameters[13].Value = model.km4score;

            // The method returns nothing to its caller, so a caller learns nothing here about how
            // many rows were written.
            Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), parameters);
        }

        /// <summary>
        /// 修改基础信息
        /// </summary>
        public static void Update(ExamInfo model)
        {
            // Overwrites every column except studentid in the row whose studentid equals
            // model.studentid. Fields the caller never set are written with whatever the model
            // holds. To change only some fields, a caller should load the row with Get, edit it,
            // and pass it back.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Exams set ");
            strSql.Append("studentname=@studentname,");
            strSql.Append("km1times=@km1times,");
            strSql.Append("km1date=@km1date,");
            strSql.Append("km1score=@km1score,");
            strSql.Append("km2times=@km2times,");
            strSql.Append("km2date=@km2date,");
            strSql.Append("km2score=@km2score,");
            strSql.Append("km3times=@km3times,");
            strSql.Append("km3date=@km3date,");
            strSql.Append("km3score=@km3score,");
            strSql.Append("km4times=@km4times,");
            strSql.Append("km4date=@km4date,");
            strSql.Append("km4score=@km4score");
            // studentid serves only as the match key, never as a target column, so Update cannot
            // move a record to another student. When no row matches, the statement changes nothing
            // and raises no SQL error.
            strSql.Append(" where studentid=@studentid ");
            // Unlike in Add, studentid sits last in this array, at index 13. The index-based
            // assignments below therefore differ from Add's, even though the columns are the same.
            SqlParameter[] parameters = {
					new SqlParameter("@studentname", SqlDbType.VarChar,50),
					new SqlParameter("@km1times", SqlDbType.Int,4),
					new SqlParameter("@km1date", SqlDbType.Int,4),
					new SqlParameter("@km1score", SqlDbType.Int,4),
					new SqlParameter("@km2times", SqlDbType.Int,4),
					new SqlParameter("@km2date", SqlDbType.Int,4),
					new SqlParameter("@km2score", SqlDbType.Int,4),
					new SqlParameter("@km3times", SqlDbType.Int,4),
					new SqlParameter("@km3date", SqlDbType.Int,4),
					new SqlParameter("@km3score", SqlDbType.Int,4),
					new SqlParameter("@km4times", SqlDbType.Int,4),
					new SqlParameter("@km4date", SqlDbType.Int,4),
					new SqlParameter("@km4score", SqlDbType.Int,4),
					new SqlParameter("@studentid", SqlDbType.Int,4)};
            parameters[0].Value = model.studentname;
            parameters[1].Value = model.km1times;
            parameters[2].Value = model.km1date;
            parameters[3].Value = model.km1score;
            parameters[4].Value = model.km2times;
            parameters[5].Value = model.km2date;
            parameters[6].Value = model.km2score;
            parameters[7].Value = model.km3times;
            parameters[8].Value = model.km3date;
            parameters[9].Value = model.km3score;
            parameters[10].Value = model.km4times;
            parameters[11].Value = model.km4date;
            parameters[12].Value = model.km4score;
            parameters[13].Value = model.studentid;

            Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除成绩信息
        /// </summary>
        public static void Delete(int studentid)
        {
            // Removes every Exams row with this studentid. An id with no row is not an error; the
            // statement simply deletes nothing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Exams ");
            strSql.Append(" where studentid=@studentid ");
            SqlParameter[] parameters = {
					new SqlParameter("@studentid", SqlDbType.Int,4)};
            parameters[0].Value = studentid;

            Database.ExecuteNonQuery(CommandType.Text, strSql.ToString(), parameters);
        }

        /// <summary>
        /// Returns null when no row has this studentid, otherwise a model built from the returned
        /// row. Callers must check for null before use.
        /// </summary>
        public static ExamInfo Get(int studentid)
        {
            string sql = "select * from Exams where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = studentid;
            DataTable dt = Database.ExecuteDataset(CommandType.Text, sql,parameters).Tables[0];
            ExamInfo model = null;
            if (dt.Rows.Count > 0)
            {
                // If several rows shared a studentid, only the first one returned by the database
                // would be read.
                DataRow dr = dt.Rows[0];
                model = new ExamInfo();
                // Each column is read as text and then parsed. A NULL column becomes an empty
                // string, which makes int.Parse throw FormatException, so every integer column
                // must hold a value.
                model.studentid = int.Parse(dr["studentid"].ToString());
                model.studentname = dr["studentname"].ToString();
                model.km1date = int.Parse(dr["km1date"].ToString());
                model.km1score = int.Parse(dr["km1score"].ToString());
                model.km1times = int.Parse(dr["km1times"].ToString());
                model.km2date = int.Parse(dr["km2date"].ToString());
                model.km2score = int.Parse(dr["km2score"].ToString());
                model.km2times = int.Parse(dr["km2times"].ToString());
                model.km3date = int.Parse(dr["km3date"].ToString());
                model.km3score = int.Parse(dr["km3score"].ToString());
                model.km3times = int.Parse(dr["km3times"].ToString());
                model.km4date = int.Parse(dr["km4date"].ToString());
                model.km4score = int.Parse(dr["km4score"].ToString());
                model.km4times = int.Parse(dr["km4times"].ToString());
            }
            return model;
        }

        /// <summary>
        /// 数据分页
        /// </summary>
        /// <param name="whereSql">由业务层自行构成的条件，注意前面习惯性有一个"1=1 AND"！</param>
        /// <param name="pageIndex">当前的页索引</param>
        /// <param name="pageSize">每页显示几条记录</param>
        /// <param name="totalcount">总共有多少条记录</param>
        public static List<ExamInfo> GetListByPaging(string whereSql, int pageIndex, int pageSize, out int totalcount)
		{
			// totalcount starts at 0 so the out parameter is definitely assigned. It is replaced
			// with the value of @Counts at the end.
			totalcount=0;
            List<ExamInfo> result = new List<ExamInfo>();
            ExamInfo model = null;
			//gets a data set which has data for the requested page
            using (SqlConnection Cnn = new SqlConnection(SiteConfig.Instance().DBConnectionstring))
            {
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = Cnn;
                // The procedure receives the table name, column list, sort column and condition as
                // separate values. whereSql is passed through unchanged as @strCondition, so its
                // text must be a condition the procedure accepts.
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "proc_listPage";
                myCommand.Parameters.Add("@tblName", System.Data.SqlDbType.NVarChar).Value = "Exams";
                myCommand.Parameters.Add("@fldName", System.Data.SqlDbType.NVarChar).Value = "*";
                myCommand.Parameters.Add("@pageSize", System.Data.SqlDbType.Int).Value = pageSize;
                myCommand.Parameters.Add("@page", System.Data.SqlDbType.Int).Value = pageIndex;
                SqlParameter pageCount = new SqlParameter("@pageCount", System.Data.SqlDbType.Int);
                pageCount.Direction = ParameterDirection.Output;
                myCommand.Parameters.Add(pageCount);
                SqlParameter counts = new SqlParameter("@Counts", System.Data.SqlDbType.Int);
                counts.Direction = ParameterDirection.Output;
                myCommand.Parameters.Add(counts);
                // Rows are sorted on studentid, which is also passed as @ID. @Sort and @Dist are
                // fixed at 1 and 0 on every call.
                myCommand.Parameters.Add("@fldSort", System.Data.SqlDbType.NVarChar).Value = "studentid";
                myCommand.Parameters.Add("@Sort", System.Data.SqlDbType.Bit).Value = 1;
                myCommand.Parameters.Add("@strCondition", System.Data.SqlDbType.NVarChar).Value = whereSql;
                myCommand.Parameters.Add("@ID", System.Data.SqlDbType.NVarChar).Value = "studentid";
                myCommand.Parameters.Add("@Dist", System.Data.SqlDbType.Bit).Value = 0;
                Cnn.Open();
                // Each row of the returned page becomes one ExamInfo, parsed the same way as in
                // Get, so NULL integer columns throw here too.
                SqlDataReader dr = myCommand.ExecuteReader();

                while (dr.Read())
                {
                    model = new ExamInfo();
                    model.studentid = int.Parse(dr["studentid"].ToString());
                    model.studentname = dr["studentname"].ToString();
                    model.km1date = int.Parse(dr["km1date"].ToString());
                    model.km1score = int.Parse(dr["km1score"].ToString());
                    model.km1times = int.Parse(dr["km1times"].ToString());
                    model.km2date = int.Parse(dr["km2date"].ToString());
                    model.km2score = int.Parse(dr["km2score"].ToString());
                    model.km2times = int.Parse(dr["km2times"].ToString());
                    model.km3date = int.Parse(dr["km3date"].ToString());
                    model.km3score = int.Parse(dr["km3score"].ToString());
                    model.km3times = int.Parse(dr["km3times"].ToString());
                    model.km4date = int.Parse(dr["km4date"].ToString());
                    model.km4score = int.Parse(dr["km4score"].ToString());
                    model.km4times = int.Parse(dr["km4times"].ToString());
                    result.Add(model);
                }
                // The reader must be closed before @Counts is read, because SqlClient fills output
                // parameter values only after the reader is closed.
                dr.Close();
                Cnn.Close();
                // When the page holds no rows, result is an empty list, while totalcount still
                // comes from @Counts.
                totalcount = Convert.ToInt32(myCommand.Parameters["@Counts"].Value);
            }

			//return result
			return result;
		}
        #endregion

        #region 批量更新操作

        #region 科目1

        /// <summary>
        /// Sets km1date to the same value for every studentid in ids, running one UPDATE per id. An
        /// empty list runs nothing, and an id with no row matches nothing.
        /// </summary>
        public static void BatchUpdateKM1Date(int date, List<int> ids)
        {
            string sql = "update Exams set km1date=@km1date where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km1date",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            // The date is set once before the loop, and only @studentid changes on each pass. The
            // same two SqlParameter objects are handed to Database on every call.
            parameters[0].Value = date;
            // The loop opens no transaction. An exception for one id stops it: later ids are not
            // updated, while calls for earlier ids have already run.
            foreach (int id in ids)
            {
                parameters[1].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Adds one to km1times for each listed student. The increment is done in SQL, so the old
        /// value is never read into the program.
        /// </summary>
        public static void BatchUpdateKM1Times(List<int> ids)
        {
            // A duplicate id is incremented once per occurrence. For example, with km1times at 2
            // and the id listed twice, the row ends at 4.
            string sql = "update Exams set km1times=km1times+1 where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            foreach (int id in ids)
            {
                parameters[0].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Writes one score to km1score for every listed student, running one UPDATE per id in list
        /// order.
        /// </summary>
        public static void BatchUpdateKM1Score(int score,List<int> ids)
        {
            string sql = "update Exams set km1score=@km1score where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km1score",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = score;
            foreach (int s in ids)
            {
                parameters[1].Value = s;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }
        #endregion

        #region 科目2

        /// <summary>
        /// Same loop as BatchUpdateKM1Date, writing the shared value to km2date.
        /// </summary>
        public static void BatchUpdateKM2Date(int date, List<int> ids)
        {
            string sql = "update Exams set km2date=@km2date where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km2date",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = date;
            foreach (int id in ids)
            {
                parameters[1].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Same as BatchUpdateKM1Times for km2times, so duplicate ids count twice.
        /// </summary>
        public static void BatchUpdateKM2Times(List<int> ids)
        {
            string sql = "update Exams set km2times=km2times+1 where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            foreach (int id in ids)
            {
                parameters[0].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Same pattern as BatchUpdateKM1Score, writing to km2score.
        /// </summary>
        public static void BatchUpdateKM2Score(int score, List<int> ids)
        {
            string sql = "update Exams set km2score=@km2score where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km2score",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = score;
            foreach (int s in ids)
            {
                parameters[1].Value = s;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }
        #endregion

        #region 科目3

        /// <summary>
        /// Same loop as BatchUpdateKM1Date, writing the shared value to km3date.
        /// </summary>
        public static void BatchUpdateKM3Date(int date, List<int> ids)
        {
            string sql = "update Exams set km3date=@km3date where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km3date",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = date;
            foreach (int id in ids)
            {
                parameters[1].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Same as BatchUpdateKM1Times for km3times, so duplicate ids count twice.
        /// </summary>
        public static void BatchUpdateKM3Times(List<int> ids)
        {
            string sql = "update Exams set km3times=km3times+1 where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            foreach (int id in ids)
            {
                parameters[0].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Same pattern as BatchUpdateKM1Score, writing to km3score.
        /// </summary>
        public static void BatchUpdateKM3Score(int score, List<int> ids)
        {
            string sql = "update Exams set km3score=@km3score where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km3score",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = score;
            foreach (int s in ids)
            {
                parameters[1].Value = s;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }
        #endregion

        #region 科目4

        /// <summary>
        /// Same loop as BatchUpdateKM1Date, writing the shared value to km4date.
        /// </summary>
        public static void BatchUpdateKM4Date(int date, List<int> ids)
        {
            string sql = "update Exams set km4date=@km4date where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km4date",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = date;
            foreach (int id in ids)
            {
                parameters[1].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Same as BatchUpdateKM1Times for km4times, so duplicate ids count twice.
        /// </summary>
        public static void BatchUpdateKM4Times(List<int> ids)
        {
            string sql = "update Exams set km4times=km4times+1 where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            foreach (int id in ids)
            {
                parameters[0].Value = id;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// Same pattern as BatchUpdateKM1Score, writing to km4score.
        /// </summary>
        public static void BatchUpdateKM4Score(int score, List<int> ids)
        {
            string sql = "update Exams set km4score=@km4score where studentid=@studentid";
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@km4score",SqlDbType.Int,4),
                new SqlParameter("@studentid",SqlDbType.Int,4)
            };
            parameters[0].Value = score;
            foreach (int s in ids)
            {
                parameters[1].Value = s;
                Database.ExecuteNonQuery(CommandType.Text, sql, parameters);
            }
        }
        #endregion

        #endregion
    }
}
