/*
 * Loads one student, picked by the studentid query-string value, into an edit form and saves
 * changes with a parameterized update. On the first request Page_Load fills the fields and photo
 * from tblstudent, then binds the class and bus route lists from their lookup tables. Postbacks
 * skip this so the user's edits are not overwritten. Every query shares the one connection field.
 * Saving updates the row with the same id and shows a browser alert when exactly one row changed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;


namespace MiriTra.Admin
{
    public partial class EditStudent : System.Web.UI.Page
    {

        /// <summary>
        /// Built once per page instance, so each request has its own connection, which is opened
        /// only around each query.
        /// </summary>
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ToString());
        DataTable dt = new DataTable();
        /// <summary>
        /// Set on every request, postbacks included, because btnUpdate_Click uses it as the update
        /// key.
        /// </summary>
        int studentid;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing studentid makes QueryString return null, so ToString throws; a non-numeric
            // value makes Convert.ToInt32 throw a FormatException.
            studentid = Convert.ToInt32(Request.QueryString["studentid"].ToString());
            if (!IsPostBack)
            {
                // The class and bus route values are set before their lists are bound; a
                // ListControl keeps a SelectedValue set on an empty list and applies it at
                // DataBind.
                BindControlvalues();
                BindClass();
                BindBusRoute();
            }

        }

        private void BindClass()
        {
            SqlCommand scmd = new SqlCommand("select * from tblClass", con);
            con.Open();
            SqlDataAdapter da = new SqlDataAdapter(scmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            con.Close();
            // An empty lookup table leaves the list unbound, without even the placeholder item.
            if (dt.Rows.Count != 0)
            {
                ddlclass.DataSource = dt;
                ddlclass.DataTextField = "ClassName";
                ddlclass.DataValueField = "ClassID";
                ddlclass.DataBind();
                // The placeholder goes in after DataBind so binding doesn't clear it; choosing it
                // saves 0 as the class id.
                ddlclass.Items.Insert(0, new ListItem("---Select Class---", "0"));
            }
        }

        private void BindBusRoute()
        {
            SqlCommand scmd = new SqlCommand("select * from tblBusRoute", con);
            con.Open();
            SqlDataAdapter da = new SqlDataAdapter(scmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            con.Close();
            if (dt.Rows.Count != 0)
            {
                ddlbusroute.DataSource = dt;
                ddlbusroute.DataTextField = "BusRouteName";
                ddlbusroute.DataValueField = "BusRouteID";
                ddlbusroute.DataBind();
                ddlbusroute.Items.Insert(0, new ListItem("---Select Bus Route---", "0"));
            }
        }

        private void BindControlvalues()
        {
            // Fill opens a closed connection itself and closes it afterwards, so it still works
            // after con.Close below.
            con.Open();
            SqlCommand scmd = new SqlCommand("select * from tblstudent where studentid=@studentid", con);
            scmd.Parameters.AddWithValue("@studentid", studentid);
            SqlDataAdapter da = new SqlDataAdapter(scmd);
            con.Close();
            DataSet ds = new DataSet();
            da.Fill(ds);
            // Columns are read by ordinal position, so this depends on tblstudent's column order.
            // Rows[0] throws when no student matches the id. Ordinal 15 is not read here; GetImage
            // reads the photo by column name.
            ddlclass.Text = ds.Tables[0].Rows[0][2].ToString();
            ddlbusroute.Text = ds.Tables[0].Rows[0][3].ToString();
            regdid.Text = ds.Tables[0].Rows[0][5].ToString();
            txtstudentname.Text = ds.Tables[0].Rows[0][4].ToString();
            txtfathername.Text = ds.Tables[0].Rows[0][6].ToString();
            txtmothername.Text = ds.Tables[0].Rows[0][7].ToString();
            txtdob.Text = ds.Tables[0].Rows[0][8].ToString();
            ddlgender.Text = ds.Tables[0].Rows[0][9].ToString();
            ddlcategory.Text = ds.Tables[0].Rows[0][10].ToString();
            ddlreligion.Text = ds.Tables[0].Rows[0][11].ToString();
            txtadmdate.Text = ds.Tables[0].Rows[0][12].ToString();
            txtaddress.Text = ds.Tables[0].Rows[0][13].ToString();
            txtmobileno.Text = ds.Tables[0].Rows[0][14].ToString();
            // Queries the same row again by id to read the photo column by name.
            GetImage();
            ddlstudenttype.Text = ds.Tables[0].Rows[0][16].ToString();
        }

        private void GetImage()
        {
                SqlCommand cmd = new SqlCommand("Select * from tblStudent where studentid=@studentid", con);
                cmd.Parameters.AddWithValue("@studentid", studentid);
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataTable dset = new DataTable();
                adp.Fill(dset);
                // A student with no stored photo gets no picture.
                if (dset.Rows.Count > 0 && dset.Rows[0]["photo"] != DBNull.Value)
                {
                    img_binary.Visible = true;
                    // The data URI is always labelled PNG, whatever format the stored bytes are
                    // in.
                    byte[] imgbyte = (byte[])dset.Rows[0]["photo"];
                    // Base64 turns every 3 bytes into 4 characters, so a 3,000-byte photo becomes
                    // a 4,000-character URL.
                    string strbase64 = Convert.ToBase64String(imgbyte, 0, imgbyte.Length);
                    img_binary.ImageUrl = "data:image/png;base64," + strbase64;
                }
                    
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaves the page without saving, so any edits in the form are lost.
            Response.Redirect("StudentRecord.aspx");
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            con.Open();
            SqlCommand cmd = new SqlCommand
                   ("update tblstudent Set classid=@classid,busrouteid=@busrouteid,studentname=@studentname,fathername=@fathername,mothername=@mothername,dob=@dob,gender=@gender,category=@category,religion=@religion,admissiondate=@admissiondate,address=@address,mobileno=@mobileno,studenttype=@studenttype where studentid=@studentid", con);
            // Sends the selected item's value, which is the ClassID from tblClass, not the shown
            // name.
            cmd.Parameters.AddWithValue("@classid", ddlclass.SelectedItem.Value);
            cmd.Parameters.AddWithValue("@busrouteid", ddlbusroute.SelectedItem.Value);
            cmd.Parameters.AddWithValue("@studentname", txtstudentname.Text);
            cmd.Parameters.AddWithValue("@fathername", txtfathername.Text);
            cmd.Parameters.AddWithValue("@mothername", txtmothername.Text);
            // The date text is passed as a string, so SQL Server converts it to the column's type
            // and rejects text it can't parse.
            cmd.Parameters.AddWithValue("@dob", txtdob.Text);
            cmd.Parameters.AddWithValue("@gender", ddlgender.Text);
            cmd.Parameters.AddWithValue("@category", ddlcategory.Text);
            cmd.Parameters.AddWithValue("@religion", ddlreligion.Text);
            cmd.Parameters.AddWithValue("@admissiondate", txtadmdate.Text);
            cmd.Parameters.AddWithValue("@address", txtaddress.Text);
            cmd.Parameters.AddWithValue("@mobileno", txtmobileno.Text);
            cmd.Parameters.AddWithValue("@studenttype", ddlstudenttype.Text);
            cmd.Parameters.AddWithValue("@studentid", studentid);
            // Returns the number of rows changed; 0 when no student has this id.
            int i = cmd.ExecuteNonQuery();
            con.Close();
            if (i == 1)
            {
                // JavaScriptStringEncode escapes quotes and backslashes, so a name like O'Brien
                // can't end the script's string literal early.
                ClientScript.RegisterStartupScript(this.GetType(), "ShowSuccess", "javascript:Showalert('" + HttpUtility.JavaScriptStringEncode(txtstudentname.Text) + "')", true);
            }
            
        }
    }
}
