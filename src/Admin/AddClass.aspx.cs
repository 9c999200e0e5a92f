/*
 * Manages class records in tblClass. The grid lists every row, btnAdd inserts a name stamped with
 * the server date, and the grid's Delete command removes a row by its ClassID. Each handler opens
 * its own connection from the shared connection string CS and rebinds the grid afterwards. Apart
 * from ViewState, the page holds no data between requests.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace MiriTra.Admin
{
    public partial class AddClass : System.Web.UI.Page
    {
        string CS = System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        /// <summary>
        /// Letter pool for UniqueNumber; each odd position takes one character chosen from it at
        /// random.
        /// </summary>
        public string characters = "abcdeCDEfghijkzMABFHIJKLNOlmnopqrPQRSTstuvwxyUVWXYZ";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first GET lets ViewState carry the grid through postbacks, so
            // row commands still find their rows.
            if (!IsPostBack)
            {
                BindClassGV();
            }
        }

        /// <summary>
        /// Builds a label from the row count plus one; with 4 rows the label reads VALMEMEX005.
        /// </summary>
        private void autoincrement()
        {
            string str = "select count(*) from tblClass";
            SqlCommand Command;
            SqlConnection myConn = new SqlConnection(CS);
            Command = new SqlCommand(str, myConn);
            myConn.Open();
            int Count = Convert.ToInt32(Command.ExecuteScalar()) + 1;
            lblClassID.Text = "VALMEMEX00" + Count;
            myConn.Close();
        }

        /// <summary>
        /// Builds "IN" followed by ten characters that alternate digit and letter, starting with a
        /// digit at position 0, so the result is 12 characters shaped like IN3k7Q2a9B1c.
        /// </summary>
        public string UniqueNumber()
        {
            Random random = new Random();
            string RandString = "IN";

            for (int i = 0; i < 10; i++)
            {
                if (i % 2 == 0)
                {
                    RandString = RandString + random.Next(10).ToString();
                }
                else
                {
                    int rand = random.Next(characters.Length);
                    if (rand < characters.Length)
                    {
                        RandString = RandString + characters[rand].ToString();
                    }
                }
            }

            return RandString;
        }

        private void BindClassGV()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand("select * from tblClass", con))
                {
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        da.Fill(dt);
                        GridView1.DataSource = dt;
                        GridView1.DataBind();
                    }
                }
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                // The statement names no columns, so its two values fill tblClass's non-identity
                // columns in table order: the name, then the current server time.
                SqlCommand cmd = new SqlCommand("insert into tblClass values(@ClassName, GETDATE())", myConnection);
                cmd.Parameters.AddWithValue("@ClassName", txtClassName.Text);
                myConnection.Open();
                cmd.ExecuteNonQuery();
                myConnection.Close();

                txtClassName.Text = string.Empty;
                BindClassGV();
            }
            // Redirecting back makes the browser issue a fresh GET, so a refresh does not repost
            // the insert; false lets the request finish without aborting the thread.
            Response.Redirect(Request.Url.ToString(), false);
        }

        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                // CommandArgument must hold the row's integer ClassID; a non-numeric value makes
                // Convert throw.
                int rowid = Convert.ToInt32(e.CommandArgument);
                ViewState["classid"] = rowid;
                using (SqlConnection myConnection = new SqlConnection(CS))
                {
                    SqlCommand comm = new SqlCommand("Delete from tblClass where ClassID=@Id", myConnection);
                    comm.Parameters.AddWithValue("@Id", rowid);
                    myConnection.Open();
                    comm.ExecuteNonQuery();
                    myConnection.Close();
                    BindClassGV();
                    // Shows a confirmation by calling the client-side swal function when the page
                    // reloads.
                    ClientScript.RegisterClientScriptBlock(GetType(), "K", "swal('Deleted!', 'Record is deleted', 'success')", true);
                }
            }
        }

        /// <summary>
        /// A "Delete" command also raises RowDeleting, and a grid bound in code throws when that
        /// event has no handler; this empty handler lets the delete in RowCommand complete.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
    }
}
