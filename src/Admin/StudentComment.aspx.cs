using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
//Importing Namespace
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace MiriTra.Admin
{
    public partial class StudentComment : System.Web.UI.Page
    {
        String CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindCommentGV();
            }
        }
        //function to get GridView Data
        private void BindCommentGV()
        {
            //declaring SQLConnection
            using (SqlConnection conn = new SqlConnection(CS))
            {
                // Every comment row is listed, with no filter or paging in the query.
                using (SqlCommand comm = new SqlCommand("select * from tblcommentbox", conn))
                {
                    using (SqlDataAdapter sda = new SqlDataAdapter(comm))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                    }
                }

            }//ADO.NET connection end

        }//function end

        /// <summary>
        /// Delete removes the comment row for good; there is no IsActive flag as tbladvance has.
        /// </summary>
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //This is for confirm delete alert
            if (e.CommandName == "Delete")
            {
                // Retrieve the row index stored in the 
                // CommandArgument property.
                int Id = Convert.ToInt32(e.CommandArgument);

                //need to pass the delete record ID
                //Set the Id in ViewState
                this.ViewState["commentid"] = Id;

                //Get the connection string from web.config
                using (SqlConnection conn = new SqlConnection(CS))
                {
                    //Write the delete query
                    SqlCommand cmd = new SqlCommand("Delete from tblcommentbox where commentid=@Id", conn);
                    // Pass the ID of record to be deleted
                    cmd.Parameters.AddWithValue("@Id", Id);
                    //Open the connection
                    conn.Open();
                    //Execute the Query
                    cmd.ExecuteNonQuery();
                    //Close the Connection
                    conn.Close();
                    // The grid is rebound after the delete so the removed comment disappears from
                    // the page.
                    this.BindCommentGV();
                    // Display a confirmation message.
                    ClientScript.RegisterClientScriptBlock(GetType(), "K",
                        "swal('Deleted!', 'Record is deleted', 'success')", true);
                }
            }
        }

        /// <summary>
        /// Kept empty because the GridView throws on a "Delete" command if RowDeleting has no
        /// handler.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
    }
}
