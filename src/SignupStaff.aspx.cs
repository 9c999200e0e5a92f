/*
 * Registers a login for an existing staff member. The first request fills the staff list, picking
 * a staff member stores that person's regdid in a hidden field, and submit checks the typed mobile
 * number against the selected staff row. The regdid is then taken again from that matching row. If
 * no login row already uses that regdid or the login name, one is inserted with the hashed
 * password and role 3.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI.WebControls;

namespace MiriTra
{
    public partial class SignupStaff : System.Web.UI.Page
    {
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                BindStaffname();
            }
        }

        /// <summary>
        /// Also clears the hidden regdid, so an earlier pick's value does not survive when another
        /// staff member is chosen.
        /// </summary>
        private void ResetFields()
        {
            txtmobileno.Text = string.Empty;
            txtloginname.Text = string.Empty;
            txtloginpassword.Text = string.Empty;
            hddregdid.Value = string.Empty;
        }

        protected void ddlstaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                try
                {
                    // Index 0 is the placeholder added by BindStaffname.
                    if (ddlstaff.SelectedIndex > 0)
                    {
                        ResetFields();
                        con.Open();
                        int id = Convert.ToInt32(ddlstaff.SelectedItem.Value);
                        SqlCommand cmd = new SqlCommand("Select staffid, regdid from tblstaff where staffid = @staffid", con);
                        cmd.Parameters.AddWithValue("@staffid", id);
                        cmd.CommandType = CommandType.Text;

                        SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);

                        DataTable dataTable = new DataTable();
                        dataAdapter.Fill(dataTable);
                        // Column 1 is regdid, and it is kept in a hidden field rather than the
                        // login name box. Rows[0] throws when the id has no row, and the catch
                        // passes that exception on.
                        hddregdid.Value = dataTable.Rows[0].ItemArray[1].ToString();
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

        private void BindStaffname()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("select * from tblstaff", con);
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                // With no staff rows, nothing is bound and no placeholder is added.
                if (dt.Rows.Count != 0)
                {
                    ddlstaff.DataSource = dt;
                    ddlstaff.DataTextField = "staffname";
                    ddlstaff.DataValueField = "staffid";
                    ddlstaff.DataBind();
                    // Value 0 marks the placeholder; picking it sends 0 as the staff id on submit.
                    ddlstaff.Items.Insert(0, new ListItem("---Select Staff Name---", "0"));
                }
            }
        }


        //HASH PASSWORD
        public static string Hash(string value)
        {
            // SHA-256 over the UTF-8 bytes, returned as Base64. The 32 digest bytes become 44
            // characters ending in one '=' pad.
            return Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(value)));
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                //Check mobile no is exist or not----------------------
                con.Open();
                SqlCommand cmd1 = new SqlCommand("select * from tblstaff where staffid=@staffid and mobileno=@mobileno", con);
                cmd1.Parameters.AddWithValue("@staffid", ddlstaff.SelectedItem.Value);
                cmd1.Parameters.AddWithValue("@mobileno", txtmobileno.Text);
                SqlDataReader dr1 = cmd1.ExecuteReader();

                // No row means the mobile number does not belong to the selected staff id, so no
                // login is created.
                if (dr1.HasRows == false)
                {
                    checkmobileno.Visible = true;
                    checkmobileno.Text = "Mobile Number is not found";
                    checkmobileno.ForeColor = System.Drawing.Color.Red;
                    return;
                }
                // The account goes to the staff member whose mobile number was checked.
                dr1.Read();
                hddregdid.Value = dr1["regdid"].ToString();
                // The reader is still open, so the connection is closed before the next command
                // rather than running it alongside a pending reader.
                con.Close();
                //--------------username already exist or not-------------------
                cmd1 = new SqlCommand("SELECT * FROM tbl_user_login WHERE regdid=@d1 or login_name=@d2", con);
                cmd1.Parameters.AddWithValue("@d1", hddregdid.Value);
                cmd1.Parameters.AddWithValue("@d2", txtloginname.Text);
                con.Open();
                dr1 = cmd1.ExecuteReader();
                if (dr1.HasRows)
                {
                    lblMessage.Text = "You are already registered user.";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                    con.Close();
                    return;
                }
                else
                {
                    con.Close();

                    //***Command for insert the data into table***
                    con.Open();
                    // Staff logins are keyed by regdid, while the student sign-up writes the
                    // numeric id column instead.
                    cmd1 = new SqlCommand("insert into tbl_user_login (regdid,login_name,login_password,role_id,createddate) Values(@regdid,@login_name,@login_password,@role_id,@createddate)", con);
                    cmd1.Parameters.AddWithValue("@regdid", hddregdid.Value);
                    cmd1.Parameters.AddWithValue("@login_name", txtloginname.Text.Trim());
                    cmd1.Parameters.AddWithValue("@login_password", Hash(txtloginpassword.Text));
                    // Staff rows get role 3; the student sign-up writes 2.
                    cmd1.Parameters.AddWithValue("role_id", 3);
                    cmd1.Parameters.AddWithValue("@createddate", DateTime.Now);
                    cmd1.ExecuteNonQuery();
                    con.Close();

                    string message = "Records have been saved successfully. Please Login.";
                    // The alert runs from window.onload, so it appears after the page has finished
                    // loading.
                    string script = "window.onload = function(){ alert('";
                    script += message;
                    script += "')};";
                    ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);
                }
            }
        }

        protected System.Web.UI.WebControls.Panel Panel1;

        protected System.Web.UI.WebControls.DropDownList ddlstaff;

        protected System.Web.UI.WebControls.HiddenField hddregdid;

        protected System.Web.UI.WebControls.TextBox txtmobileno;

        protected System.Web.UI.WebControls.Label checkmobileno;

        protected System.Web.UI.WebControls.TextBox txtloginname;

        protected System.Web.UI.WebControls.TextBox txtloginpassword;

        protected System.Web.UI.WebControls.Label lblMessage;

        protected System.Web.UI.WebControls.Button btnSubmit;
    }

}
