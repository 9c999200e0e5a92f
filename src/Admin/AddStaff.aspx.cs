/*
 * Maintains staff records in tblStaff through a form and a grid of active staff. On first load the
 * page computes the next numeric staff id and its "STF" registration id and stores both in hidden
 * fields, which the insert later uses. Editing copies a grid row's labels into the form and keeps
 * the staff id in hidstaffid for btnupdate_Click. The Submit and Update buttons swap visibility
 * between add mode and edit mode. Deleting only sets IsActive to 0, and it is refused while
 * tbladvance still refers to that staff member.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;

namespace MiriTra.Admin
{
    public partial class AddStaff : System.Web.UI.Page
    {
        string CS = System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        /// <summary>
        /// Filled by Bindgridview. A new page object is created for each request, so the table
        /// starts empty; a second fill in the same request would append to the rows already there.
        /// </summary>
        DataTable dt = new DataTable();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Order matters: autoincrement_regd_id builds its value from the hidden field that
                // getautostaffid sets.
                getautostaffid();
                autoincrement_regd_id();
                Bindgridview();
            }
        }

        protected void getautostaffid()
        {
            SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ToString());
            con.Open();
            // Casting to INT makes the maximum numeric; compared as text, "999" would outrank
            // "1000".
            SqlCommand cmd = new SqlCommand("select MAX (CAST( staffid as INT)) from tblStaff", con);
            SqlDataReader sdr = cmd.ExecuteReader();
            if (sdr.Read())
            {
                string maxid = sdr[0].ToString();
                // An empty table gives NULL, which the reader turns into an empty string;
                // numbering then starts at 1000.
                if (maxid == "")
                {
                    hddautostaffid.Value = "1000";
                }
                else
                {
                    hddautostaffid.Value = sdr[0].ToString();
                    // The next id is the maximum plus one, e.g. 1004 becomes 1005.
                    hddautostaffid.Value = (Convert.ToInt64(hddautostaffid.Value) + 1).ToString();
                }
            }
            con.Close();
        }

        private void autoincrement_regd_id()
        {
            // With a staff id of 1005 this gives STF1005.
            hddstaffregdid.Value = "STF" + hddautostaffid.Value;
        }

        protected void Bindgridview()
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                myConnection.Open();
                // Rows with IsActive=0 have been soft-deleted and stay hidden from the grid.
                SqlCommand comm = new SqlCommand("SELECT * FROM [tblstaff] where IsActive=1", myConnection);
                comm.CommandType = CommandType.Text;
                SqlDataAdapter sda = new SqlDataAdapter(comm);
                sda.Fill(dt);
                gvStaff.DataSource = dt;
                gvStaff.DataBind();
            }
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                using (SqlCommand cmd1 = new SqlCommand())
                {
                    // staffid and regdid come from hidden fields set on first load, so they
                    // reflect the table as it was when the form was opened; IsActive is fixed at
                    // 1.
                    cmd1.CommandText = "INSERT INTO tblStaff(staffid,regdid,staffname,address,mobileno,gender,joindate,status,qualification,salary,IsActive) VALUES (@staffid,@regdid,@staffname,@address,@mobileno,@gender,@joindate,@status,@qualification,@salary,1)";
                    cmd1.Parameters.AddWithValue("@staffid", hddautostaffid.Value);
                    cmd1.Parameters.AddWithValue("@regdid", hddstaffregdid.Value);
                    cmd1.Parameters.AddWithValue("@staffname", txtstaff.Text.Trim());
                    cmd1.Parameters.AddWithValue("@address", txtaddress.Text.Trim());
                    cmd1.Parameters.AddWithValue("@mobileno", txtmobile.Text.Trim());
                    cmd1.Parameters.AddWithValue("@gender", ddlgender.Text.Trim());
                    // Dates and salary go in as trimmed text, leaving the conversion to SQL
                    // Server; text it cannot convert makes ExecuteNonQuery throw.
                    cmd1.Parameters.AddWithValue("@joindate", txtjoindate.Text.Trim());
                    cmd1.Parameters.AddWithValue("@status", ddlstatus.Text.Trim());
                    cmd1.Parameters.AddWithValue("@qualification", txtquli.Text.Trim());
                    cmd1.Parameters.AddWithValue("@salary", txtbasicsalary.Text.Trim());
                    cmd1.Connection = myConnection;
                    myConnection.Open();
                    cmd1.ExecuteNonQuery();
                    Bindgridview();
                    myConnection.Close();
                }
            }
            // Reloading by GET stops a refresh from reposting the insert, and it runs the
            // first-load path again, which computes the next staff id.
            Response.Redirect(Request.Url.AbsoluteUri);  
        }

        protected void OnPaging(object sender, GridViewPageEventArgs e)
        {

        }

        /// <summary>
        /// Clears the form and swaps Submit for Update before loading the clicked row. Any
        /// exception is swallowed, leaving the form partly filled.
        /// </summary>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                txtstaff.Text = "";
                txtaddress.Text = "";
                txtmobile.Text = "";
                ddlgender.SelectedIndex = 0;
                txtjoindate.Text = "";
                ddlstatus.SelectedIndex = 0;
                txtquli.Text = "";
                txtbasicsalary.Text = "";
                btnSubmit.Visible = false;
                btnupdate.Visible = true;

                // The button sits in a template field, so its NamingContainer is the grid row that
                // holds the labels read below.
                Button btn = (sender as Button);
                GridViewRow gvr = (GridViewRow)btn.NamingContainer;
                // hidstaffid carries the key to btnupdate_Click on the next postback.
                hidstaffid.Value = (gvr.FindControl("lblstaffid") as Label).Text;
                txtstaff.Text = (gvr.FindControl("lblstaffname") as Label).Text;
                txtaddress.Text = (gvr.FindControl("lbladdress") as Label).Text;
                txtmobile.Text = (gvr.FindControl("lblmobile") as Label).Text;
                // Setting Text on a drop-down selects the item with that value. A value not in the
                // list throws, and the empty catch then leaves the remaining fields blank.
                ddlgender.Text = (gvr.FindControl("lblgender") as Label).Text;
                txtjoindate.Text = (gvr.FindControl("lbljoindate") as Label).Text;
                ddlstatus.Text = (gvr.FindControl("lblstatus") as Label).Text;
                txtquli.Text = (gvr.FindControl("lblqualification") as Label).Text;
                txtbasicsalary.Text = (gvr.FindControl("lblsalary") as Label).Text;

            }
            catch
            {
            }
        }

        protected void gvStaff_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                // CommandArgument must be the row's numeric staffid; a non-numeric value makes
                // Convert throw, outside the try below.
                int rowid = Convert.ToInt32(e.CommandArgument);
                ViewState["staffid"] = rowid;
                using (SqlConnection myConnection = new SqlConnection(CS))
                {
                    try
                    {
                        // The join finds any advance entries for this id; if there are any, the
                        // staff member is kept.
                        SqlCommand comm1 = new SqlCommand("SELECT tblstaff.staffid FROM tblstaff inner join tbladvance on tblstaff.staffid=tbladvance.staffid WHERE tblstaff.staffid=@staffid", myConnection);
                        comm1.Parameters.AddWithValue("@staffid", rowid);
                        myConnection.Open();
                        SqlDataReader sdr = comm1.ExecuteReader();
                        if (sdr.HasRows == true)
                        {
                            lblmessage.Text = "Unable to delete..Already in use in staff advance entry";
                            lblmessage.ForeColor = Color.Red;
                            myConnection.Close();
                        }
                        else
                        {
                            // Closing the connection also closes the open reader, which must
                            // happen before the same connection can run another command.
                            myConnection.Close();
                            myConnection.Open();
                            SqlCommand comm = new SqlCommand();
                            // Soft delete: the row stays in tblstaff, so its staffid still counts
                            // toward MAX in getautostaffid and is not handed out again.
                            comm.CommandText = "update tblstaff set IsActive=0 where staffid=@staffid";
                            comm.Parameters.AddWithValue("@staffid", rowid);
                            comm.Connection = myConnection;
                            comm.ExecuteNonQuery();
                            txtstaff.Text = "";
                            txtaddress.Text = "";
                            txtmobile.Text = "";
                            ddlgender.SelectedIndex = 0;
                            txtjoindate.Text = "";
                            ddlstatus.SelectedIndex = 0;
                            txtquli.Text = "";
                            txtbasicsalary.Text = "";
                            // Returns the form to add mode in case a row was being edited.
                            btnSubmit.Visible = true;
                            btnupdate.Visible = false;
                            Bindgridview();
                            lblmessage.Text = "Deleted Successfully.";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any database error appears in lblmessage instead of reaching the error
                        // page.
                        lblmessage.Text = ex.Message;
                    }
                    finally
                    {
                        if (myConnection.State == ConnectionState.Open)
                            myConnection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// A "Delete" command bound in code raises RowDeleting, and the grid throws when that event
        /// is unhandled, so this empty handler is needed.
        /// </summary>
        protected void gvStaff_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }

        /// <summary>
        /// Saves the form over the row whose id btnEdit_Click put in hidstaffid; staffid and regdid
        /// are left unchanged.
        /// </summary>
        protected void btnupdate_Click(object sender, EventArgs e)
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                try
                {
                    SqlCommand comm = new SqlCommand();
                    comm.CommandText = "update tblstaff set staffname=@staffname,address=@address,mobileno=@mobileno,gender=@gender,joindate=@joindate,status=@status,qualification=@qualification,salary=@salary where staffid=@staffid";
                    comm.Parameters.AddWithValue("@staffname", txtstaff.Text.Trim());
                    comm.Parameters.AddWithValue("@address", txtaddress.Text.Trim());
                    comm.Parameters.AddWithValue("@mobileno", txtmobile.Text.Trim());
                    comm.Parameters.AddWithValue("@gender", ddlgender.Text.Trim());
                    comm.Parameters.AddWithValue("@joindate", txtjoindate.Text.Trim());
                    comm.Parameters.AddWithValue("@status", ddlstatus.Text.Trim());
                    comm.Parameters.AddWithValue("@qualification", txtquli.Text.Trim());
                    comm.Parameters.AddWithValue("@salary", txtbasicsalary.Text.Trim());
                    comm.Parameters.AddWithValue("@staffid", hidstaffid.Value);
                    comm.Connection = myConnection;
                    myConnection.Open();
                    comm.ExecuteNonQuery();
                    myConnection.Close();
                    // Rebinding after the update shows the edited values in the grid during this
                    // same postback.
                    Bindgridview();
                    txtstaff.Text = "";
                    txtaddress.Text = "";
                    txtmobile.Text = "";
                    ddlgender.SelectedIndex = 0;
                    txtjoindate.Text = "";
                    ddlstatus.SelectedIndex = 0;
                    txtquli.Text = "";
                    txtbasicsalary.Text = "";
                    // Returns the form to add mode for the next entry.
                    btnSubmit.Visible = true;
                    btnupdate.Visible = false;
                    lblmessage.Text = "Staff Records Updated Successfully.";
                }
                catch (Exception ex)
                {
                    lblmessage.Text = ex.Message;
                }
                finally
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                }
            }
        }
    }
}
