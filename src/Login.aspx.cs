/*
 * Handles sign-in. On a first visit, Page_Load fills in the login name from the "loginname"
 * cookie. On sign-in, the typed password is hashed and one matching row of tbl_user_login is
 * looked for, using the login name and that hash. The "remember me" cookies are updated before the
 * result is checked. A failed match shows a browser alert and stops. A match stores the row's id
 * in the session, then reads role_id and sends the user to the home page for that role; any other
 * role clears the session.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace MiriTra
{
    public partial class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Read from configuration when the page object is created; each scalarReturn call opens
        /// and disposes its own connection with it.
        /// </summary>
        String CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first GET, so a name typed before a postback is not overwritten; the box
            // is ticked because the cookie exists.
            if (!IsPostBack && Request.Cookies["loginname"] != null)
            {
                txtuserloginName.Text = Request.Cookies["loginname"].Value;
                CheckBox1.Checked = true;
            }
        }
        
        /// <summary>
        /// Runs the query text as given, with no parameters, and returns the first column of the
        /// first row as a string.
        /// </summary>
        public string scalarReturn(string q)
        {
            using (SqlConnection cn = new SqlConnection(CS))
            {
                cn.Open();

                SqlCommand cmd = new SqlCommand(q, cn);
                return cmd.ExecuteScalar().ToString();
            }
        }
        /// <summary>
        /// ExecuteScalar returns only the first column of the first row, so a select listing
        /// several columns yields just the first one.
        /// </summary>
        private string scalarReturn(string q, string loginName, string loginPassword)
        {
            using (SqlConnection cn = new SqlConnection(CS))
            {
                cn.Open();

                SqlCommand cmd = new SqlCommand(q, cn);
                cmd.Parameters.AddWithValue("@login_name", loginName);
                cmd.Parameters.AddWithValue("@login_password", loginPassword);
                return cmd.ExecuteScalar().ToString();
            }
        }
        /// <summary>
        /// SHA-256 over the UTF-8 bytes, Base64-encoded: 32 bytes become a 44-character string; it
        /// must match Register.Hash, since stored values are compared for equality.
        /// </summary>
        public static string Hash(string value)
        {
            return Convert.ToBase64String(
                System.Security.Cryptography.SHA256.Create()
                .ComputeHash(Encoding.UTF8.GetBytes(value)));
        }
        protected void btnsignin_Click(object sender, EventArgs e)
        {
            
                string uloginname, upassword, hashedpassword;
                uloginname = txtuserloginName.Text;
                upassword = txtuserloginpass.Text;
                hashedpassword = Hash(upassword);
                
                
                string validate;
                // count(*) always returns one row, so validate is "0" when no user has this name
                // and hash.
                validate = scalarReturn("select count(*) from tbl_user_login where login_name=@login_name and login_password=@login_password", uloginname, hashedpassword);
            
            // Remember me option: only the login name is kept; a password cookie from before is removed
            if (CheckBox1.Checked)
            {
                Response.Cookies["loginname"].Value = txtuserloginName.Text;
                // The cookie lasts 15 days; giving "PWD" a past expiry makes the browser delete
                // it.
                Response.Cookies["loginname"].Expires = DateTime.Now.AddDays(15);
                Response.Cookies["PWD"].Expires = DateTime.Now.AddDays(-1);
            }
            else
            {
                // This runs even for a failed attempt, because the cookies are set before the
                // credentials are checked.
                Response.Cookies["loginname"].Expires = DateTime.Now.AddDays(-1);
                Response.Cookies["PWD"].Expires = DateTime.Now.AddDays(-1);
            }

            // Validation check wether user exist in database or not
            if (validate.Equals("0"))
            {
                string message = "Invalid user name and/or password. Please Try Again.";
                // Wrapping the alert in window.onload delays it until the page has loaded; passing
                // true to RegisterStartupScript adds the script tags.
                string script = "window.onload = function(){ alert('";
                script += message;
                script += "')};";
                ClientScript.RegisterStartupScript(this.GetType(), "ErrorMessage", script, true);
                // Returning here leaves the session untouched, so no role keys are set for a
                // failed login.
                return;
            }

            
                // Only the id column comes back, so Session["regdid"] holds the user's id as a
                // string.
                Session["regdid"] = scalarReturn("select id,  role_id, login_name from tbl_user_login where login_name=@login_name and login_password=@login_password", uloginname, hashedpassword);
           
            // validate is reused to hold role_id, the first selected column, as text such as "1",
            // "2" or "3".
            validate=scalarReturn("select role_id,login_name from tbl_user_login where login_name=@login_name and login_password=@login_password", uloginname, hashedpassword);

            // User Role decison in database and redirect to the page of the user role
            if (validate.Equals("1"))
            {
                Session["Adminname"] = txtuserloginName.Text;
                Session["role"] = validate;

                Response.Redirect("~/Admin/AdminHome.aspx");
            }
            else if (validate.Equals("2"))
            {
                // The Students home page reads Session["loginname"] to find the student's row, so
                // this key must hold the login name.
                Session["loginname"] = txtuserloginName.Text;
                Session["role"] = validate;
                Response.Redirect("~/Students/StudentHome.aspx");

            }
            else if (validate.Equals("3"))
            {
                Session["Staffname"] = txtuserloginName.Text;
                Session["role"] = validate;
                Response.Redirect("~/Staffs/StaffHome.aspx");

            }
            else
            {
                // An unrecognised role_id clears all session values and sends the user back to
                // this page.
                Session.RemoveAll();
                Session.Abandon();
                Response.Redirect("Login.aspx");
               
            }
            
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("VALMEMEXHomepage.aspx");
        }
    }
}
