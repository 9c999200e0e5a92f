/*
 * Registers a new user. The submit handler first rejects the form if any row already has the typed
 * user name or email. Otherwise, when both password boxes match, it inserts a row with role_id 2,
 * the same SHA-256/Base64 hash used by Login, and the current time. It then reloads the page with
 * a redirect.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace MiriTra
{
    public partial class Register : System.Web.UI.Page
    {
        String CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, postbacks included, so focus always returns to the user name
            // box.
            txtUserName.Focus();
        }
        /// <summary>
        /// Must stay identical to Login.Hash; otherwise the stored hash will never equal the one
        /// computed at sign-in.
        /// </summary>
        public static string Hash(string value)
        {
            return Convert.ToBase64String(
                System.Security.Cryptography.SHA256.Create()
                .ComputeHash(Encoding.UTF8.GetBytes(value)));
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            using (SqlConnection conn = new SqlConnection(CS))
            {
                // A match on either the user name or the email is enough to block registration.
                SqlCommand cmd = new SqlCommand("SELECT * FROM tbl_user_login WHERE user_name=@d1 or login_email=@d2", conn);
                cmd.Parameters.AddWithValue("@d1",txtUserName.Text);
                cmd.Parameters.AddWithValue("@d2",txtEmail.Text);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    lblMessage.Text = "User name and password already exists";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                    conn.Close();
                    return;
                }
                else
                {
                    // Closing the connection also closes the open reader; SqlClient refuses a new
                    // command on a connection with an open reader unless multiple active result
                    // sets are enabled.
                    conn.Close();
                    conn.Open();
                    // Plain ordinal string comparison, so the two entries must match exactly,
                    // including case.
                    if (txtPassword.Text == confirmPassword.Text)
                    {
                        // The user name is stored as both user_name and login_name, so it is what
                        // the user later signs in with; role 2 is the role Login sends to the
                        // Students home page.
                        cmd = new SqlCommand("insert into tbl_user_login (user_name,login_name,login_email,login_password,role_id,phone_no,createddate) Values(@user_name,@user_name,@login_email,@login_password,@role_id,@phone_no,@createddate)", conn);
                        cmd.Parameters.AddWithValue("user_name", txtUserName.Text);
                        cmd.Parameters.AddWithValue("login_email", txtEmail.Text);
                        cmd.Parameters.AddWithValue("login_password", Hash(txtPassword.Text));
                        cmd.Parameters.AddWithValue("role_id", 2);
                        cmd.Parameters.AddWithValue("phone_no", txtPhone.Text);
                        cmd.Parameters.AddWithValue("@CreatedDate", System.DateTime.Now);
                        cmd.ExecuteNonQuery();
                        conn.Close();

                        string message = "Your details have been saved successfully.";
                        string script = "window.onload = function(){ alert('";
                        script += message;
                        script += "')};";
                        ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);

                    }
                    else
                    {
                        lblMessage.ForeColor = System.Drawing.Color.Red;
                        lblMessage.Text = "Passwords do not matched";
                        return;
                    }
                    // Redirecting to the same URL makes a fresh GET, so refreshing the browser
                    // does not resend the form.
                    Response.Redirect(Request.Url.AbsoluteUri);

                }
            }
        }  

    }    
}
