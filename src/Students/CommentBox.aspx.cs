/*
 * Saves a comment with recipient, subject, message text and the current server time. It then
 * clears the form and registers a browser alert for the returned page. Any exception while saving
 * is caught and dropped, so a failed insert leaves the fields filled and shows nothing.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace MiriTra.Students
{
    public partial class CommentBox : System.Web.UI.Page
    {
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnsend_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                try
                {
                    //Command for insert the data into table
                    SqlCommand cmd = new SqlCommand();
                    // The row records no sender; only the typed recipient, subject, message and
                    // time are stored.
                    cmd.CommandText = "insert into tblcommentbox (sendto,subject,message,createdate) values (@sendto,@subject,@message,@createdate)";
                    cmd.Parameters.AddWithValue("@sendto", txtto.Text);
                    cmd.Parameters.AddWithValue("@subject", txtsubject.Text);
                    cmd.Parameters.AddWithValue("@message", txtmessage.Text);
                    cmd.Parameters.AddWithValue("@createdate", DateTime.Now);
                    cmd.Connection = con;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    //Clear all fields after successfully data send.
                    ClearControls();

                    //Show Success Message after Records are Successfully send.
                    string message = "Your message has been send successfully.";
                    string script = "window.onload = function(){ alert('";
                    script += message;
                    script += "')};";
                    // Registered under the key SuccessMessage. A second registration with the same
                    // type and key in one request would be ignored.
                    ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);
                }
                catch
                {

                }
                finally
                {
                    // Needed when the insert throws after Open, because the Close inside the try
                    // is then skipped.
                    if (con.State == System.Data.ConnectionState.Open)
                        con.Close();
                }
            }
        }

        /// <summary>
        /// Called only after a successful insert.
        /// </summary>
        private void ClearControls()
        {
            txtto.Text = string.Empty;
            txtsubject.Text = string.Empty;
            txtmessage.Text = string.Empty;
        }

        protected System.Web.UI.WebControls.TextBox txtto;

        protected System.Web.UI.WebControls.TextBox txtsubject;

        protected System.Web.UI.WebControls.TextBox txtmessage;

        protected System.Web.UI.WebControls.Label lblMessage;

        protected System.Web.UI.WebControls.Button btnsend;

        protected System.Web.UI.WebControls.Button Button1;
    }
}
