/*
 * Manages training cars for members who hold the CarManage permission. LoadPageData binds every
 * car from CarFactory into a DataGrid. The grid's edit, update, cancel and delete commands each
 * change EditItemIndex or the data and then call LoadPageData again, so any index change must
 * happen before that rebind. A separate form builds a new CarInfo and adds it, then reloads the
 * page through a client script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SelriTor.DrivingSchool.Core;

namespace SelriTor.DrivingSchool.WebClient
{
    public class cars : PageBase
    {
        protected HtmlForm Form1;
        protected TextBox txtcarno;
        protected TextBox txtyearcheckenddate;
        protected TextBox txtmanager;
        protected TextBox txtmanagerpin;
        protected TextBox txtmanagerphone;
        protected TextBox txtmanageraddress;
        protected TextBox txtremark;
        protected Button btnAdd;
        protected DataGrid dgCars;

        protected void Page_Load(object sender, EventArgs e)
        {
            Security.NotLoginRedirect();

            // The permission check is skipped when no member object is available. Redirect ends
            // the response, so a member without the permission never reaches data loading.
            if (CurrentLoginMember != null)
            {
                if (!CurrentLoginMember.Permission.CarManage)
                {
                    this.Response.Redirect("tips.aspx?tips=" + this.Server.UrlEncode("您没有管理教练车的操作权限！"));
                }
            }

            if (!Page.IsPostBack)
            {
                LoadPageData();
            }
        }

        private void LoadPageData()
        {
            // Clicking the date box calls the client-side WdatePicker script function.
            txtyearcheckenddate.Attributes.Add("onclick", "WdatePicker()");

            dgCars.DataSource = CarFactory.GetAll();
            dgCars.DataBind();
        }

        /// <summary>
        /// Each field is trimmed before it is stored.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CarInfo car = new CarInfo();
            car.carno = txtcarno.Text.Trim();
            car.manager = txtmanager.Text.Trim();
            car.manageraddress = txtmanageraddress.Text.Trim();
            car.managerphone = txtmanagerphone.Text.Trim();
            car.managerpin = txtmanagerpin.Text.Trim();
            car.remark = txtremark.Text.Trim();
            // DateTime.Parse throws when the date box is empty or unparsable, and no car is added
            // in that case.
            car.yearcheckenddate = DateTime.Parse(txtyearcheckenddate.Text.Trim());
            CarFactory.Add(car);
            // The script shows an alert and then requests cars.aspx again with a GET, so the new
            // car appears and a refresh does not re-post the form.
            Page.ClientScript.RegisterStartupScript(GetType(), "SaveStudentTips", "<script language=\"javascript\">alert('新增教练车成功！');window.location.href='cars.aspx';</script>");
        }

        protected void dgCars_EditCommand(object source, DataGridCommandEventArgs e)
        {
            // Setting the index before rebinding makes that row render with the edit template.
            dgCars.EditItemIndex = e.Item.ItemIndex;
            LoadPageData();
        }

        protected void dgCars_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            // Only data rows are handled. The CommandArgument "DeleteData" identifies a delete,
            // and the car id comes from DataKeys at the row's index.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                if (e.CommandArgument.ToString() == "DeleteData")
                {
                    int id = Convert.ToInt32(dgCars.DataKeys[e.Item.ItemIndex]);
                    CarFactory.Delete(id);
                    LoadPageData();
                }
            }
        }

        protected void dgCars_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            // Data rows get the hover effect. The edit row instead gets the date picker and the
            // Wdate CSS class on its template textbox.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                e.Item.Attributes["onMouseOver"] = "javascript:this.className='clstableRowOver';";
                e.Item.Attributes["onMouseOut"] = "javascript:this.className='';";
            }
            else if (e.Item.ItemType == ListItemType.EditItem)
            {
                TextBox t = e.Item.FindControl("txtyearcheckenddate") as TextBox;
                // The null check keeps rendering working if the edit template has no control with
                // this id.
                if (t != null)
                {
                    t.Attributes.Add("onclick", "WdatePicker()");
                    t.CssClass = "Wdate";
                }
            }
        }

        protected void dgCars_UpdateCommand(object source, DataGridCommandEventArgs e)
        {
            // The stored record is reloaded by key and overwritten from the edit template's
            // textboxes. Unlike the add form, only the date is trimmed here. A missing control
            // makes the cast throw.
            int id = Convert.ToInt32(dgCars.DataKeys[e.Item.ItemIndex]);
            CarInfo car = CarFactory.GetById(id);
            if (car != null)
            {
                car.carno = ((TextBox)(e.Item.FindControl("txtcarno"))).Text;
                car.manager = ((TextBox)(e.Item.FindControl("txtmanager"))).Text;
                car.manageraddress = ((TextBox)(e.Item.FindControl("txtmanageraddress"))).Text;
                car.managerphone = ((TextBox)(e.Item.FindControl("txtmanagerphone"))).Text;
                car.managerpin = ((TextBox)(e.Item.FindControl("txtmanagerpin"))).Text;
                car.remark = ((TextBox)(e.Item.FindControl("txtremark"))).Text;
                car.yearcheckenddate = DateTime.Parse(((TextBox)(e.Item.FindControl("txtyearcheckenddate"))).Text.Trim());
                CarFactory.Update(car);
            }

            // Edit mode is left even when the car was not found, so the grid returns to normal
            // display either way.
            dgCars.EditItemIndex = -1;
            LoadPageData();
        }

        protected void dgCars_CancelCommand(object source, DataGridCommandEventArgs e)
        {
            // Setting the index to -1 and rebinding discards the row's edits.
            dgCars.EditItemIndex = -1;
            LoadPageData();
        }
    }
}
