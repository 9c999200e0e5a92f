/*
 * Loads the single school profile row into the page's text boxes on the first request, and on
 * submit writes the edited values back to that row and to the login rows for role 1. A submit
 * first checks that the two password boxes match; if they don't, only a red message is shown. A
 * new password is SHA-256 hashed and Base64-encoded, and that one value goes to both profile
 * password columns and to the login password. An empty box sends NULL, which COALESCE turns into
 * "keep the stored value". After saving, the boxes are reloaded from the database and a browser
 * alert is queued.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace MiriTra.Admin
{
    public partial class SchoolProfile : System.Web.UI.Page
    {
        string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps a postback from overwriting what the user
            // typed before btnSubmit_Click reads the boxes.
            if (!IsPostBack)
            {
                BindTextboxesValues();
            }
        }
        private void BindTextboxesValues()
        {

            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand("SELECT * FROM SchoolProfile"))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = con;
                    con.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row returned is read, and with no WHERE or ORDER BY the
                        // database chooses which one. On an empty table Read returns false and the
                        // column reads below throw.
                        reader.Read();
                        txtusername.Text = reader["USERNAME"].ToString();
                        // PASSWORD holds the Base64 hash written by btnSubmit_Click, so this box
                        // receives the hash, not a typed password.
                        txtpassword.Text = reader["PASSWORD"].ToString();
                        txtconfirmpassword.Text = reader["CONFIRMPASSWORD"].ToString();
                        txtAddress.Text = reader["ADDRESS"].ToString();
                        txtTitle.Text = reader["TITLE"].ToString();
                        txtCompany.Text = reader["COMPANY"].ToString();
                        txtPhone.Text = reader["PHONENO"].ToString();
                        txtEmail.Text = reader["EMAIL"].ToString();
                        txtEmailPassword.Text = reader["EMAILPASSWORD"].ToString();
                    }
                    con.Close();
                }
            }
        }

        /// <summary>
        /// A 32-byte SHA-256 digest always Base64-encodes to 44 characters, so every stored
        /// password hash has that length.
        /// </summary>
        public static string Hash(string value)
        {
            return Convert.ToBase64String(
                System.Security.Cryptography.SHA256.Create()
                .ComputeHash(Encoding.UTF8.GetBytes(value)));
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive; two empty boxes also match, which leaves
            // all stored passwords unchanged.
            if (txtpassword.Text == txtconfirmpassword.Text)
            {
                using (SqlConnection cn = new SqlConnection(CS))
                {
                    SqlCommand cmd = new SqlCommand();
                    // A password box left empty keeps the password stored before.
                    object password = txtpassword.Text == "" ? (object)DBNull.Value : Hash(txtpassword.Text);
                    // ID is fixed at 1, so only that profile row is updated; the plain fields are
                    // always overwritten, even with empty strings.
                    string sqlStr = "Update SchoolProfile set USERNAME=@USERNAME, PASSWORD=COALESCE(@PASSWORD, PASSWORD), CONFIRMPASSWORD=COALESCE(@CONFIRMPASSWORD, CONFIRMPASSWORD), ADDRESS=@ADDRESS, TITLE=@TITLE, COMPANY=@COMPANY, PHONENO=@PHONENO, EMAIL=@EMAIL, EMAILPASSWORD=COALESCE(@EMAILPASSWORD, EMAILPASSWORD) where ID=" + 1;
                    cn.Open();
                    cmd.CommandText = sqlStr;
                    cmd.Connection = cn;
                    cmd.Parameters.AddWithValue("@USERNAME", txtusername.Text);
                    cmd.Parameters.AddWithValue("@PASSWORD", password);
                    cmd.Parameters.AddWithValue("@CONFIRMPASSWORD", password);
                    cmd.Parameters.AddWithValue("@ADDRESS", txtAddress.Text);
                    cmd.Parameters.AddWithValue("@TITLE", txtTitle.Text);
                    cmd.Parameters.AddWithValue("@COMPANY", txtCompany.Text);
                    cmd.Parameters.AddWithValue("@PHONENO", txtPhone.Text);
                    cmd.Parameters.AddWithValue("@EMAIL", txtEmail.Text);
                    // The email password is stored as typed; an empty box sends NULL so the stored
                    // one is kept.
                    cmd.Parameters.AddWithValue("@EMAILPASSWORD", txtEmailPassword.Text == "" ? (object)DBNull.Value : txtEmailPassword.Text);
                    cmd.ExecuteNonQuery();
                    cn.Close();

                    // The second update runs on its own after the first has completed, with no
                    // shared transaction between them.
                    cn.Open();
                    {
                        //// =========== sql query for update the user detail ==================//  
                        string updateUsermaster = "UPDATE tbl_user_login SET user_name = @user_name, login_name = @user_name, login_password=COALESCE(@login_password, login_password) where role_id = @role_id";

                        using (SqlCommand usercmd = new SqlCommand(updateUsermaster, cn))
                        {
                            // Every login row with role_id 1 gets the same user name, login name
                            // and password.
                            usercmd.Parameters.AddWithValue("@role_id", 1);
                            usercmd.Parameters.AddWithValue("@user_name", txtusername.Text);
                            usercmd.Parameters.AddWithValue("@login_password", password);
                            usercmd.ExecuteNonQuery();
                            // Reloading shows what was actually stored, including values kept
                            // where NULL was sent.
                            BindTextboxesValues();
                            string msg = "Your details have been saved successfully.";
                            string script = "window.onload = function(){ alert('";
                            script += msg;
                            script += "')};";
                            // The key "SuccessMessage" with this page type registers the script
                            // once per response; true makes ASP.NET add the script tags.
                            ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);
                        }
                    }
                }
            }
            else
            {
                // Nothing is written to the database in this branch.
                Label1.ForeColor = System.Drawing.Color.Red;
                Label1.Text = "Sorry, You didnt typed your password correctly.  Please type again.";
            }
        }
    }
}
