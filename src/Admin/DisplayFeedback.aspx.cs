/*
 * Lists every Feedback row in a grid on first load, and on a Delete command removes that row,
 * rebinds and shows a swal success alert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;


namespace MiriTra.Admin
{
    public class DisplayFeedback : System.Web.UI.Page
    {
        string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindFeedbackGV();
            }
        }
        private void BindFeedbackGV()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand("select * from Feedback", con))
                {
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                    }
                }
            }
        }

        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                // CommandArgument holds the clicked row's feedbackid; the delete is parameterized
                // on it, and the grid is rebound so the row disappears.
                int feedbackid = Convert.ToInt32(e.CommandArgument);
                ViewState["feedbackid"] = feedbackid;
                using (SqlConnection con = new SqlConnection(CS))
                {
                    SqlCommand cmd = new SqlCommand("Delete from Feedback where feedbackid=@Id", con);
                    cmd.Parameters.AddWithValue("@Id", feedbackid);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    BindFeedbackGV();
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "K", "swal('Deleted!', 'Record is deleted', 'success')", true);
                }
            }
        }

        /// <summary>
        /// A Delete command also raises RowDeleting, which a GridView without a data source control
        /// requires to be handled; the delete itself runs in GridView1_RowCommand.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
    }
}
