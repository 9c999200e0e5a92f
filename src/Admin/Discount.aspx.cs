/*
 * Lets an admin review and edit per-student discounts for one class at a time. The class list is
 * bound on first load, and choosing a class fills the grid with that class's discounts joined to
 * class and student names. The grid's edit, cancel and update events change EditIndex or save the
 * edited amount and particulars. Each is followed by a rebind through PopulateGridview, so the
 * grid reflects the current class and edit state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

namespace MiriTra.Admin
{
    public class Discount : System.Web.UI.Page
    {
        string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected DropDownList ddlclass;
        protected GridView gvPhoneBook;
        protected Label lblSuccessMessage;
        protected Label lblErrorMessage;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindClass();
            }

        }
        /// <summary>
        /// Queries discounts for the selected ddlclass value, which is 0 while the placeholder is
        /// chosen. When nothing matches, one blank row is bound so the grid still renders, and its
        /// cells are replaced by a single red, centred cell spanning all six query columns.
        /// </summary>
        private void PopulateGridview()
        {
            DataTable dtbl = new DataTable();
            using (SqlConnection con = new SqlConnection(CS))
            {
                con.Open();
                SqlDataAdapter sda = new SqlDataAdapter("SELECT tbldiscount.discountid,tblclass.classname,tblstudent.studentname,tblstudent.fathername,tbldiscount.totaldiscount,tbldiscount.particulars from tbldiscount inner join tblclass on tblclass.classid=tbldiscount.classid inner join tblstudent on tblstudent.studentid=tbldiscount.studentid Where tblclass.classid=@classid", con);
                sda.SelectCommand.Parameters.AddWithValue("@classid", ddlclass.SelectedItem.Value);
                sda.Fill(dtbl);
            }
            if (dtbl.Rows.Count > 0)
            {
                gvPhoneBook.DataSource = dtbl;
                gvPhoneBook.DataBind();
            }
            else
            {
                dtbl.Rows.Add(dtbl.NewRow());
                gvPhoneBook.DataSource = dtbl;
                gvPhoneBook.DataBind();
                gvPhoneBook.Rows[0].Cells.Clear();
                gvPhoneBook.Rows[0].Cells.Add(new TableCell());
                gvPhoneBook.Rows[0].Cells[0].ColumnSpan = dtbl.Columns.Count;
                gvPhoneBook.Rows[0].Cells[0].Text = "No Data Found ..!";
                gvPhoneBook.Rows[0].Cells[0].ForeColor = System.Drawing.Color.Red;
                gvPhoneBook.Rows[0].Cells[0].HorizontalAlign = HorizontalAlign.Center;
            }
        }

        protected void ddlclass_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateGridview();
        }
        private void BindClass()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                string selectSQL = "select * from tblClass";
                SqlCommand cmd = new SqlCommand(selectSQL, con);
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    ddlclass.DataSource = dt;
                    ddlclass.DataTextField = "ClassName";
                    ddlclass.DataValueField = "ClassID";
                    ddlclass.DataBind();
                    ddlclass.Items.Insert(0, new ListItem("---Select Class---", "0"));
                }
            }
        }
        protected void gvPhoneBook_RowCommand(object sender, GridViewCommandEventArgs e)
        {

        }
        /// <summary>
        /// Edit and cancel only change EditIndex and rebind, so the row switches between its normal
        /// and edit templates; -1 means no row is being edited.
        /// </summary>
        protected void gvPhoneBook_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvPhoneBook.EditIndex = e.NewEditIndex;
            PopulateGridview();
        }

        protected void gvPhoneBook_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvPhoneBook.EditIndex = -1;
            PopulateGridview();
        }

        /// <summary>
        /// Reads the edited row's txtamount and txtparticulars boxes, trimmed, and takes its data
        /// key as the discountid, then updates that discount, leaves edit mode and rebinds. Any
        /// exception, such as a failed conversion or a database error, is shown in lblErrorMessage,
        /// and because EditIndex is reset only after the update, the row stays in edit mode.
        /// </summary>
        protected void gvPhoneBook_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(CS))
                {
                    con.Open();
                    string query = "UPDATE tbldiscount SET totaldiscount=@totaldiscount,particulars=@particulars WHERE discountid = @id";
                    SqlCommand cmd = new SqlCommand(query, con);
                    cmd.Parameters.AddWithValue("@totaldiscount", (gvPhoneBook.Rows[e.RowIndex].FindControl("txtamount") as TextBox).Text.Trim());
                    cmd.Parameters.AddWithValue("@particulars", (gvPhoneBook.Rows[e.RowIndex].FindControl("txtparticulars") as TextBox).Text.Trim());
                    cmd.Parameters.AddWithValue("@id", Convert.ToInt32(gvPhoneBook.DataKeys[e.RowIndex].Value.ToString()));


                    cmd.ExecuteNonQuery();
                    gvPhoneBook.EditIndex = -1;

                    PopulateGridview();

                    lblSuccessMessage.Text = "Selected Record Successfully Updated";
                    lblErrorMessage.Text = "";
                }
            }
            catch (Exception ex)
            {
                lblSuccessMessage.Text = "";
                lblErrorMessage.Text = ex.Message;
            }
        }
    }
}
