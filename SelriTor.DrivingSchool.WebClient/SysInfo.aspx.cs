/*
 * Builds a start-page summary for the signed-in user. It shows a greeting with the user's name and
 * job, the students whose motorcycle licence end date falls within 30 days, and the cars whose
 * yearly check ends within 30 days. The database filters the students through a SQL condition
 * passed to StudentFactory, while every car is loaded and filtered here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;
using System.Collections.Generic;
using System.Text;

namespace SelriTor.DrivingSchool.WebClient
{
    /// <summary>
    /// SysInfo 的摘要说明。
    /// </summary>
    public class SysInfo : PageBase
    {
        protected System.Web.UI.WebControls.Literal ltlRealname;
        protected System.Web.UI.WebControls.Literal ltlUserClass;
        protected System.Web.UI.WebControls.Panel panelSystemInfo;
        protected System.Web.UI.WebControls.Label lblMotoStudents;
        protected System.Web.UI.WebControls.Label lblCars;
        protected System.Web.UI.WebControls.Literal Literal3;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Must be Login
            Security.NotLoginRedirect();

            // How to Judge the Page is LoadByClick
            if (!Page.IsPostBack)
            {
                // Call the Method to Load Control Data

                //Data From DataBase
                LoginMember loginuser = Security.Check();
                if (loginuser != null)
                {
                    ltlUserClass.Text = string.Format("欢迎 {0} 登录系统，您的身份是：{1}", loginuser.username, loginuser.jobname);
                }

                // 一个月内摩托车驾驶年限到期的有：1.根据“是否有摩托车驾驶证”条件查询
                int totalRecords = 0;
                // Only the first page of 50 students is fetched, while totalRecords receives the
                // full count. Dates already past give a negative datediff and are listed too.
                List<StudentInfo> studentInfos = StudentFactory.GetListByPaging( string.Format(" and ismoto=1 and datediff(day,'{0}',motoenddate) < 30 " , DateTime.Now.ToString()) , 1, 50, ref totalRecords);
                if (totalRecords > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach(StudentInfo studentInfo in studentInfos)
                    {
                        // Each name is HTML-encoded and followed by a comma, so the text ends with
                        // a comma.
                        sb.Append(Server.HtmlEncode(studentInfo.studentname) + ",");
                    }
                    lblMotoStudents.Text = sb.ToString();
                }
                else
                {
                    lblMotoStudents.Text = "无";
                }

                // 一个月内车辆年检到期的有：2.车辆年检到期时间与当前时间比较
                List<CarInfo> carInfos = CarFactory.GetAll();
                StringBuilder sb2 = new StringBuilder();
                foreach (CarInfo carInfo in carInfos)
                {
                    TimeSpan ts = carInfo.yearcheckenddate - DateTime.Now;
                    // TimeSpan.Days drops any part of a day, so an end date 30 days and 5 hours
                    // away gives 30 and is left out. Any past date gives a negative value and is
                    // listed.
                    if ( ts.Days < 30)
                    {
                        sb2.Append(carInfo.carno + ",");
                    }
                }
                // An empty builder means no car matched, so the label shows the placeholder
                // instead.
                if (sb2.ToString() != string.Empty)
                {
                    lblCars.Text = sb2.ToString();
                }
                else
                {
                    lblCars.Text = "无";
                }


            }
        }
    }
}
