/*
 * Registers a login for an existing student over several postbacks. The first request fills the
 * class list, choosing a class reloads the student list for that class, and choosing a student
 * puts that student's regdid into the login name box. On submit, the typed mobile number must
 * match the selected student's row. Neither the student id nor the login name may already exist in
 * the login table. Only then is a row inserted with the hashed password and role 2.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI.WebControls;

namespace MiriTra
{
    public partial class SignUp : System.Web.UI.Page
    {
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        /// <summary>
        /// Set to true at the start of every Page_Load. Page_Load runs before any control change
        /// event, so the check in ddlclass_SelectedIndexChanged passes whenever that handler runs.
        /// </summary>
        private bool PageLoad;
        protected void Page_Load(object sender, EventArgs e)
        {
            PageLoad = true;
            if (!this.Page.IsPostBack)
            {
                BindClass();
            }

        }

        private void BindClass()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("select * from tblClass", con);
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count != 0)
                {
                    ddlclass.DataSource = dt;
                    ddlclass.DataTextField = "ClassName";
                    ddlclass.DataValueField = "ClassID";
                    ddlclass.DataBind();
                    // The placeholder sits at index 0 with value 0, so SelectedIndex 0 means no
                    // class has been chosen. If the class table is empty, nothing is bound and no
                    // placeholder is added.
                    ddlclass.Items.Insert(0, new ListItem("---Select Class---", "0"));
                }
            }
        }

        protected void ddlclass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (PageLoad == true)
            {
                // The list is cleared and the placeholder re-added, and AppendDataBoundItems is
                // set. This way DataBind appends the students after the placeholder instead of
                // replacing the whole list.
                ddlstudentname.Items.Clear();
                ddlstudentname.Items.Add(new System.Web.UI.WebControls.ListItem("--- Select student ---", ""));
                ddlstudentname.AppendDataBoundItems = true;

                string sql = "select studentid, studentname from tblstudent where classid=@classid";

                SqlConnection con = new SqlConnection(CS);
                SqlCommand cmd = new SqlCommand();
                cmd.Parameters.AddWithValue("@classid", ddlclass.SelectedItem.Value);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                cmd.Connection = con;

                try
                {
                    con.Open();
                    // DataBind consumes the reader directly, so the connection must stay open
                    // until after that call. The finally block then closes it.
                    ddlstudentname.DataSource = cmd.ExecuteReader();
                    ddlstudentname.DataTextField = "studentname";
                    ddlstudentname.DataValueField = "studentid";
                    ddlstudentname.DataBind();
                    // More than one item means at least one student was bound after the
                    // placeholder. With only the placeholder, the list is disabled so no student
                    // can be picked.
                    if (ddlstudentname.Items.Count > 1)
                    {
                        ddlstudentname.Enabled = true;
                    }
                    else
                    {
                        ddlstudentname.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    con.Close();
                    con.Dispose();
                }
                // Clears the mobile number, login name and password so that values from the
                // previously chosen student do not carry over.
                ResetFields();
            }
        }

        private void ResetFields()
        {
            txtmobileno.Text = string.Empty;
            txtloginname.Text = string.Empty;
            txtloginpassword.Text = string.Empty;
        }

        protected void ddlstudentname_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                try
                {
                    // Index 0 is the placeholder, so nothing is looked up until a real student is
                    // picked.
                    if (ddlstudentname.SelectedIndex > 0)
                    {
                        ResetFields();
                        con.Open();
                        int id = Convert.ToInt32(ddlstudentname.SelectedItem.Value);
                        SqlCommand cmd = new SqlCommand("Select studentid, regdid from tblstudent where tblstudent.studentid = @studentid", con);
                        cmd.Parameters.AddWithValue("@studentid", id);
                        cmd.CommandType = CommandType.Text;

                        SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

                        DataTable dataTable = new DataTable();
                        dataAdapter.Fill(dataTable);
                        // Column 1 of the result is regdid, which becomes the proposed login name.
                        // Rows[0] throws when the id matches no row, and the catch passes that
                        // exception on.
                        txtloginname.Text = dataTable.Rows[0].ItemArray[1].ToString();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    con.Close();
                    con.Dispose();
                }
            }
        }

        //HASH PASSWORD
        public static string Hash(string value)
        {
            // Hashes the UTF-8 bytes with SHA-256 and returns the 32-byte digest as 44 Base64
            // characters. The same password always gives the same stored string.
            return Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(value)));
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                //Check mobile no is exist or not----------------------
                con.Open();
                // Both the selected student id and the typed mobile number must match one row.
                // This is the only check made against the student record before the login is
                // created.
                SqlCommand cmd1 = new SqlCommand("select * from tblstudent where studentid=@studentid and mobileno=@mobileno", con);
                cmd1.Parameters.AddWithValue("@studentid", ddlstudentname.SelectedItem.Value);
                cmd1.Parameters.AddWithValue("@mobileno", txtmobileno.Text);
                SqlDataReader dr1 = cmd1.ExecuteReader();

                if (dr1.HasRows == false)
                {
                    checkmobileno.Visible = true;
                    checkmobileno.Text = "Mobile Number is not found";
                    checkmobileno.ForeColor = System.Drawing.Color.Red;
                    return;
                }
                else
                {
                    checkmobileno.Visible = false;
                }
                // Without MARS, a connection cannot run a second command while a reader is open.
                // This reader is left open, so the connection is closed and reopened before the
                // next query.
                con.Close();
                //--------------username already exist or not-------------------
                cmd1 = new SqlCommand("SELECT * FROM tbl_user_login WHERE id=@d1 or login_name=@d2", con);
                cmd1.Parameters.AddWithValue("@d1", ddlstudentname.SelectedItem.Value);
                cmd1.Parameters.AddWithValue("@d2", txtloginname.Text);
                con.Open();
                dr1 = cmd1.ExecuteReader();
                if (dr1.HasRows)
                {
                    lblMessage.Text = "You are already registered user.";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                    lnklogin.Visible = true;
                    con.Close();
                    return;
                }
                else
                {
                    con.Close();

                    //***Command for insert the data into table***
                    con.Open();
                    cmd1 = new SqlCommand("insert into tbl_user_login (id,login_name,login_password,role_id,createddate) Values(@id,@login_name,@login_password,@role_id,@createddate)", con);
                    // The login row's id is the student id from the drop-down, the same value
                    // checked in the mobile number query.
                    cmd1.Parameters.AddWithValue("@id", ddlstudentname.SelectedItem.Value);
                    cmd1.Parameters.AddWithValue("@login_name", txtloginname.Text.Trim());
                    cmd1.Parameters.AddWithValue("@login_password", Hash(txtloginpassword.Text));
                    cmd1.Parameters.AddWithValue("role_id", 2);
                    cmd1.Parameters.AddWithValue("@createddate", DateTime.Now);
                    cmd1.ExecuteNonQuery();
                    con.Close();

                    //Show Success Message after Records are Successfully save.
                    string message = "Records have been saved successfully. Please Login.";
                    // The message is wrapped in a script that calls alert once the window has
                    // loaded. The true argument below makes ASP.NET add the script tags.
                    string script = "window.onload = function(){ alert('";
                    script += message;
                    script += "')};";
                    ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);
                }
            }
        }

        protected void lnklogin_Click(object sender, EventArgs e)
        {
            Response.Redirect("Login.aspx");
        }

        protected System.Web.UI.WebControls.DropDownList ddlclass;

        protected System.Web.UI.WebControls.DropDownList ddlstudentname;

        protected System.Web.UI.WebControls.TextBox txtmobileno;

        protected System.Web.UI.WebControls.Label checkmobileno;

        protected System.Web.UI.WebControls.TextBox txtloginname;

        protected System.Web.UI.WebControls.TextBox txtloginpassword;

        protected System.Web.UI.WebControls.Label lblMessage;

        protected System.Web.UI.WebControls.LinkButton lnklogin;

        protected System.Web.UI.WebControls.Button btnSubmit;
    }

}
