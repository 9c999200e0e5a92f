/*
 * Records cash advances given to staff and lists every active advance in a grid with a footer
 * total. The staff dropdown and the grid are filled once, on first load. The form then works in
 * two modes: insert, with Submit showing, and edit, with Update showing. View, Update,
 * ClearControls and the delete handler switch between or reset these modes. After each change, the
 * grid is rebound through FillGrid, or through SearchStaffInfo for a search, so the rows and the
 * total match the database.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

namespace MiriTra.Admin
{
    public partial class StaffAdvance : System.Web.UI.Page
    {
        /// <summary>
        /// This is read from configuration each time the page object is built. If the named entry
        /// is missing, ConnectionStrings returns null and building the page throws.
        /// </summary>
        String CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks do not reload the grid or the dropdown here. They come back from view
            // state, and the event handlers rebind the grid themselves.
            if (!IsPostBack)
            {
                FillGrid();
              BindStaffname();
            }
        }
        /// <summary>
        /// Binds staffname as the text and staffid as the value, then inserts a placeholder with
        /// value 0 at index 0. Resets select that placeholder with SelectedIndex = 0. If there are
        /// no staff rows, nothing is bound and no placeholder is added.
        /// </summary>
        private void BindStaffname()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("select * from tblstaff", con);
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count != 0)
                {
                    ddlstaffname.DataSource = dt;
                    ddlstaffname.DataTextField = "staffname";
                    ddlstaffname.DataValueField = "staffid";
                    ddlstaffname.DataBind();
                    ddlstaffname.Items.Insert(0, new System.Web.UI.WebControls.ListItem("---Select staff---", "0"));
                }
            }
        }
        /// <summary>
        /// The inner join leaves out any advance whose staffid has no tblstaff row. View reads the
        /// grid cells back by index, relying on this column order: advanceid, staffid, staffname,
        /// advancedate, amount, particulars.
        /// </summary>
        private void FillGrid()
        {
            using (SqlConnection conn = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("Select tbladvance.advanceid,tblstaff.staffid,tblstaff.staffname,tbladvance.advancedate,tbladvance.amount,tbladvance.particulars from tbladvance inner join tblstaff on tbladvance.staffid=tblstaff.staffid where tbladvance.IsActive=1", conn);
                using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                {
                    DataTable dt = new DataTable();
                    sda.Fill(dt);
                    gvadvance.DataSource = dt;
                    gvadvance.DataBind();

                    // The sum runs over the same table that was bound, so the footer always
                    // matches the rows fetched, not just the page shown.
                    decimal total = dt.AsEnumerable().Sum(row => row.Field<decimal>("amount"));
                    // The footer cells are set after DataBind because FooterRow only exists once
                    // the grid has been bound, and only when it has rows.
                    if (gvadvance.FooterRow == null) return;
                    // Cell 3 is under the date column and cell 4 is under amount. For rows of 1500
                    // and 250.5, the footer shows Total and 1,750.50 under a culture that groups
                    // digits with commas.
                    gvadvance.FooterRow.Cells[3].Text = "Total";
                    gvadvance.FooterRow.Cells[3].HorizontalAlign = HorizontalAlign.Right;
                    gvadvance.FooterRow.Cells[4].Text = total.ToString("N2");
                }
            }
        }
        private void ClearControls()
        {
            try
            {
                ddlstaffname.SelectedIndex = 0;
                txtdate.Text = "";
                txtamount.Text = "";
                txtparticulars.Text = "";

                btnsubmit.Visible = true;
                btnUpdate.Visible = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The advance is inserted with IsActive=1 so that FillGrid, which filters on that flag,
        /// shows it at once.
        /// </summary>
        protected void btnsubmit_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                try
                {
                    {
                        SqlCommand cmd = new SqlCommand();
                        cmd.CommandText = "insert into tbladvance (staffid,advancedate,amount,particulars,IsActive) values (@staffid,@advancedate,@amount,@particulars,1)";

                        cmd.Parameters.AddWithValue("@staffid", ddlstaffname.SelectedItem.Value);
                        // Date and amount are passed as strings, so the server converts them to
                        // the column types. Text it cannot convert raises an error, which the
                        // catch writes to lblMessage while the form keeps what was typed.
                        cmd.Parameters.AddWithValue("@advancedate", txtdate.Text);
                        cmd.Parameters.AddWithValue("@amount", txtamount.Text);
                        cmd.Parameters.AddWithValue("@particulars", txtparticulars.Text);

                        cmd.Connection = con;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        FillGrid();
                        ClearControls();
                        this.lblMessage.Text = "Saved Successfully.";
                    }
                }
                catch (Exception ex)
                {
                    this.lblMessage.Text = ex.Message;
                }
                finally
                {
                    // This covers the path where an exception skips the Close above.
                    if (con.State == ConnectionState.Open)
                    {
                        con.Close();
                    }
                }
            }
        }

        protected void View(object sender, EventArgs e)
        {
            //get the current row whose button is clicked
            Button lnkbtn = (Button)sender;
            // The button's NamingContainer is the GridViewRow it sits in, so the cells of that row
            // are copied into the form.
            GridViewRow gvrow = (GridViewRow)lnkbtn.NamingContainer;

            //assign gridview values to the controls

            this.txtadvanceid.Text = gvrow.Cells[0].Text;
            // Setting a dropdown's Text selects the item whose value matches, here the staffid
            // from cell 1.
            this.ddlstaffname.Text = gvrow.Cells[1].Text;
            this.txtdate.Text = gvrow.Cells[3].Text;
            this.txtamount.Text = gvrow.Cells[4].Text;
            // The grid HTML-encodes its cells and writes an empty one as &nbsp;.
            this.txtparticulars.Text = HttpUtility.HtmlDecode(gvrow.Cells[5].Text.Replace("&nbsp;", ""));
            //make submit button invisible while displaying values on the controls
            btnsubmit.Visible = false;
            //enabling the update button to update the gridview records
            btnUpdate.Visible = true;

        }
        /// <summary>
        /// Writes the edited date, amount and particulars to the advance whose id is in
        /// txtadvanceid. The staff member is not changed. There is no try/catch here, so a
        /// conversion or database error leaves the handler.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {            
            using (SqlConnection con = new SqlConnection(CS))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand("UPDATE tbladvance SET advancedate = @advancedate, amount = @amount,particulars=@particulars WHERE advanceid = @advanceid", con);
                cmd.Parameters.AddWithValue("@advancedate", txtdate.Text);
                cmd.Parameters.AddWithValue("@amount", txtamount.Text);
                cmd.Parameters.AddWithValue("@particulars", txtparticulars.Text);
                cmd.Parameters.AddWithValue("@advanceid", txtadvanceid.Text);
                cmd.ExecuteNonQuery();
                con.Close();
                ddlstaffname.SelectedIndex = 0;
                txtdate.Text = string.Empty;
                txtamount.Text = string.Empty;
                txtparticulars.Text = string.Empty;
                // Back to a new entry, so the next Submit inserts instead of overwriting this advance.
                txtadvanceid.Text = string.Empty;
                btnsubmit.Visible = true;
                btnUpdate.Visible = false;
                FillGrid();
            }
        }

        /// <summary>
        /// DataSource is not kept across postbacks, so the grid must be rebound after its page
        /// index changes.
        /// </summary>
        protected void OnPaging(object sender, GridViewPageEventArgs e)
        {
            gvadvance.PageIndex = e.NewPageIndex;
            this.FillGrid();
        }
        /// <summary>
        /// CommandArgument is used as the advanceid. The row is removed from tbladvance outright,
        /// not by clearing IsActive.
        /// </summary>
        protected void gvadvance_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //This is for confirm delete alert
            if (e.CommandName == "Delete")
            {
                // Retrieve the row index stored in the 
                // CommandArgument property.
                int Id = Convert.ToInt32(e.CommandArgument);

                //Set the Id in ViewState
                this.ViewState["advanceid"] = Id;

                //Get the connection string from web.config
                using (SqlConnection conn = new SqlConnection(CS))
                {
                    //Write the delete query
                    SqlCommand cmd = new SqlCommand("Delete from tbladvance where advanceid=@Id", conn);
                    // Pass the ID of record to be deleted
                    cmd.Parameters.AddWithValue("@Id", Id);
                    //Open the connection
                    conn.Open();
                    //Execute the Query
                    cmd.ExecuteNonQuery();
                    //Close the Connection
                    conn.Close();
                    FillGrid();

                    // Clears the form in case it held the deleted advance. The advance id box and
                    // the button visibility are left unchanged.
                    ddlstaffname.SelectedIndex = 0;
                    txtdate.Text = string.Empty;
                    txtamount.Text = string.Empty;
                    txtparticulars.Text = string.Empty;
                }
                // Display a confirmation message.
                ClientScript.RegisterClientScriptBlock(GetType(), "K",
                    "swal('Deleted!', 'Record is deleted', 'success')", true);
            }
        }

        /// <summary>
        /// The grid raises RowDeleting for a "Delete" command and throws when that event is
        /// unhandled and the data source was set in code. This empty handler lets the delete in
        /// RowCommand complete.
        /// </summary>
        protected void gvadvance_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
        /// <summary>
        /// Runs the same query as FillGrid, optionally narrowed by staff name. Blank or
        /// whitespace-only input lists all active advances, and the footer total covers only the
        /// rows that match.
        /// </summary>
        private void SearchStaffInfo()
        {
            String VALMEMEXConnectionStr = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
            using (SqlConnection connection = new SqlConnection(VALMEMEXConnectionStr))
            {
                using (SqlCommand comm = new SqlCommand())
                {
                    String query = "SELECT tbladvance.advanceid,tblstaff.staffid,tblstaff.staffname,tbladvance.advancedate,tbladvance.amount,tbladvance.particulars from tbladvance inner join tblstaff on tbladvance.staffid=tblstaff.staffid where tbladvance.IsActive=1";
                    if (!String.IsNullOrEmpty(txtSearch.Text.Trim()))
                    {
                        // Appending '%' on the server makes this a prefix match, so Ra matches
                        // every staffname starting with Ra. A % or _ typed into the box still acts
                        // as a wildcard.
                        query += " AND tblstaff.staffname LIKE @staffname + '%'";
                        comm.Parameters.AddWithValue("@staffname", txtSearch.Text.Trim());
                    }
                    comm.CommandText = query;
                    comm.Connection = connection;
                    using (SqlDataAdapter da = new SqlDataAdapter(comm))
                    {
                        DataTable dt = new DataTable();
                        da.Fill(dt);
                        gvadvance.DataSource = dt;
                        gvadvance.DataBind();

                        decimal total = dt.AsEnumerable().Sum(row => row.Field<decimal>("amount"));
                        if (gvadvance.FooterRow == null) return;
                        gvadvance.FooterRow.Cells[3].Text = "Total";
                        gvadvance.FooterRow.Cells[3].HorizontalAlign = HorizontalAlign.Right;
                        gvadvance.FooterRow.Cells[4].Text = total.ToString("N2");
                    }
                }
            }
        }
        protected void btnsearch_Click(object sender, EventArgs e)
        {
            SearchStaffInfo();
        }

        /// <summary>
        /// Empties every form field, including both id boxes, and reloads the full list. The search
        /// box keeps its text.
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            this.txtstaffid.Text = string.Empty;
            txtadvanceid.Text = "";
            ddlstaffname.SelectedIndex = 0;
            txtdate.Text = string.Empty;
            txtamount.Text = string.Empty;
            txtparticulars.Text = string.Empty;
           
            FillGrid();
        }
    }
}
