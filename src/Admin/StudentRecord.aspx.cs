/*
 * Lists students in a paged grid with an optional name-prefix search, shows each stored photo
 * inline, and deletes a student from a row command. SearchStudents is the one path that rebinds
 * the grid. First load, search, paging and delete all end in it, so the search text stays applied
 * across pages and after a delete.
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
    public partial class studentRecord : System.Web.UI.Page
    {
        DataTable dt = new DataTable();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SearchStudents();
            }
        }
        /// <summary>
        /// The delete handler shares this connection and opens and closes it around each use.
        /// </summary>
        SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ToString());
        protected void Bindgridview()
        {
            con.Open();
            SqlCommand cmd = new SqlCommand("SELECT * FROM [tblstudent] ", con);
            cmd.CommandType = CommandType.Text;
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            sda.Fill(dt);
            gvStudents.DataSource = dt;
            gvStudents.DataBind();
        }
        /// <summary>
        /// Runs as each row binds. Only data rows carry a DataRowView with the Photo column.
        /// </summary>
        protected void OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView rowView = (DataRowView)e.Row.DataItem;
                // A student with no stored photo gets no picture. The image is always labelled as
                // jpg, whatever format was uploaded.
                if (rowView["Photo"] == DBNull.Value) return;
                // The bytes are embedded in the page as a data URI. For example, bytes 0xFF,0xD8
                // become data:image/jpg;base64,/9g=, and each photo travels in full inside the
                // page HTML.
                string img = "data:image/jpg;base64," + Convert.ToBase64String((byte[])rowView["Photo"]);
                (e.Row.FindControl("img_binary") as System.Web.UI.WebControls.Image).ImageUrl = img;
            }
        }

        /// <summary>
        /// Rerunning the search with the new PageIndex keeps the current filter while paging.
        /// </summary>
        protected void OnPaging(object sender, GridViewPageEventArgs e)
        {
            gvStudents.PageIndex = e.NewPageIndex;
            
            this.SearchStudents();
        }
        /// <summary>
        /// Creates a new connection and table on each call. Blank or whitespace-only search text
        /// lists every student.
        /// </summary>
        private void SearchStudents()
        {
            String VALMEMEXConnectionStr = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
            using (SqlConnection connection = new SqlConnection(VALMEMEXConnectionStr))
            {
                using (SqlCommand comm = new SqlCommand())
                {
                    String query = "SELECT * from tblstudent";
                    if (!String.IsNullOrEmpty(txtSearch.Text.Trim()))
                    {
                        // The '%' is appended on the server, so Ra matches every studentName
                        // starting with Ra.
                        query += " WHERE studentName LIKE @studentName + '%'";
                        comm.Parameters.AddWithValue("@studentName", txtSearch.Text.Trim());
                    }
                    comm.CommandText = query;
                    comm.Connection = connection;
                    using (SqlDataAdapter da = new SqlDataAdapter(comm))
                    {
                        DataTable dt = new DataTable();
                        da.Fill(dt);
                        gvStudents.DataSource = dt;        
                        gvStudents.DataBind();
                    }
                }
            }
        }

        protected void Search(object sender, EventArgs e)
        {
            this.SearchStudents();
        }

        /// <summary>
        /// The "Delete" command's argument is used as the studentid, and the student row is
        /// removed. The refresh that follows keeps the search text and page index.
        /// </summary>
        protected void gvStudents_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //This is for confirm delete alert
            if (e.CommandName == "Delete")
            {
                // Retrieve the row index stored in the 
                // CommandArgument property.
                int Id = Convert.ToInt32(e.CommandArgument);

                //need to pass the delete record ID
                //Set the Id in ViewState
                this.ViewState["studentid"] = Id;


                //Write the delete query
                SqlCommand cmd = new SqlCommand("Delete from tblstudent where studentid=@Id", con);
                // Pass the ID of record to be deleted
                cmd.Parameters.AddWithValue("@Id", Id);
                //Open the connection
                con.Open();
                //Execute the Query
                cmd.ExecuteNonQuery();
                //Close the Connection
                con.Close();
                this.SearchStudents();
                // Display a confirmation message.
                ClientScript.RegisterClientScriptBlock(GetType(), "K",
                    "swal('Deleted!', 'Record is deleted', 'success')", true);
            }
        }

        /// <summary>
        /// Kept because the grid raises RowDeleting for a "Delete" command and throws when that
        /// event has no handler and its data source was set in code.
        /// </summary>
        protected void gvStudents_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
    }
}
