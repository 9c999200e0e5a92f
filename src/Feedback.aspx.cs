/*
 * Saves a visitor's feedback form as one row stamped with the current server time. It then clears
 * the fields and redirects to the same URL, so a browser refresh does not post the form again. On
 * a database error the exception message goes into the label and the redirect is skipped, which
 * leaves the entered values on the page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace MiriTra
{
    public partial class Feedback : System.Web.UI.Page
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
                    // Every value goes in as a parameter, so text typed into the form is never
                    // spliced into the SQL text.
                    cmd.CommandText = "insert into Feedback (fullname,email,mobileno,message,createdate) values (@fullname,@email,@mobileno,@message,@createdate)";
                    cmd.Parameters.AddWithValue("@fullname", txtfullname.Text);
                    cmd.Parameters.AddWithValue("@email", txtemail.Text);
                    cmd.Parameters.AddWithValue("@mobileno", txtmobile.Text);
                    cmd.Parameters.AddWithValue("@message", txtmessage.Text);
                    cmd.Parameters.AddWithValue("@createdate", DateTime.Now);
                    cmd.Connection = con;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    //Clear all fields after successfully data send.
                    ClearControls();

                    //Show Success Message after Records are Successfully send.
                    lblMessage.Visible = true;
                    lblMessage.Text = "Your message send successfully.";
                }
                catch (Exception ex)
                {
                    lblMessage.Visible = true;
                    lblMessage.Text = ex.Message;
                    // Returning here skips the redirect below. The error text stays on this
                    // response instead of being replaced by a fresh GET.
                    return;
                }
                finally
                {
                    // Covers the case where an exception is thrown after Open, because the Close
                    // inside the try is then never reached.
                    if (con.State == System.Data.ConnectionState.Open)
                        con.Close();
                }
            }
            // Passing false lets the rest of the page lifecycle run instead of ending the response
            // at once with a thread abort.
            Response.Redirect(Request.Url.ToString(), false);
        }

        private void ClearControls()
        {
            txtfullname.Text = string.Empty;
            txtemail.Text = string.Empty;
            txtmobile.Text = string.Empty;
            txtmessage.Text = string.Empty;
        }

        /// <summary>
        /// Clears the four input boxes without saving anything.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            ClearControls();
        }

        protected System.Web.UI.WebControls.Label Label1;

        protected System.Web.UI.WebControls.TextBox txtfullname;

        protected System.Web.UI.WebControls.TextBox txtemail;

        protected System.Web.UI.WebControls.TextBox txtmobile;

        protected System.Web.UI.WebControls.TextBox txtmessage;

        protected System.Web.UI.WebControls.Label lblMessage;

        protected System.Web.UI.WebControls.Button btnsend;

        protected System.Web.UI.WebControls.Button Button1;
    }
}
