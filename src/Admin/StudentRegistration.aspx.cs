/*
 * Registers a new student. First load fills the class, bus route and active session lists and
 * shows the next student id and registration id, both derived from the current highest studentid.
 * Submit works out those ids again, inserts the student with any uploaded photo, and adds a zero
 * discount row for the same student and class. It then redirects to the same URL, so the page
 * loads afresh with the next ids. InsertDiscount reads lblstudentid and ddlclass, so it must run
 * after those controls are set in the same request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace MiriTra.Admin
{
    public partial class StudentRegistration : System.Web.UI.Page
    {
        String CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //function use for autofocus
                txtstudentname.Focus();

                // The two id labels are for display until Submit works them out again.
                getautostudentid();
                autoincrement_regd_id();
                BindClass();
                BindBusRoute();
                Bind_Active_Session();
            }
        }
        //this function used to generate auto student id 
        //it was condition to be unique every time
        protected void getautostudentid()
        {
            SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ToString());
            con.Open();

            // The CAST requires every stored studentid to convert to INT, or the query fails.
            SqlCommand cmd = new SqlCommand("select MAX (CAST( studentid as INT)) from tblStudent", con);
            SqlDataReader sdr = cmd.ExecuteReader();
            if (sdr.Read())
            {
                string emptystudentid = sdr[0].ToString();
                // MAX over an empty table is NULL. The reader returns it as DBNull, whose ToString
                // is empty, so the first student gets 1.
                if(emptystudentid == "")
                {
                    lblstudentid.Text = "1";
                }
                else
                {
                    lblstudentid.Text = sdr[0].ToString();
                    // For example, if the highest id is 41, the label shows 42.
                    lblstudentid.Text = (Convert.ToInt64(lblstudentid.Text) + 1).ToString();
                }

            }
            con.Close();
        }

        /// <summary>
        /// Uses the same maximum as getautostudentid; a null or DBNull result counts as 0, so the
        /// first number is STD001. STD00 is a fixed prefix, not padding, so 42 gives STD0042 and
        /// 123 gives STD00123.
        /// </summary>
        private void autoincrement_regd_id()
        {
            SqlConnection con = new SqlConnection(CS);

            string str = "select MAX (CAST( studentid as INT)) from tblStudent";
            SqlCommand cmd = new SqlCommand(str, con);
            con.Open();
            object maxId = cmd.ExecuteScalar();
            int nextNumber = (maxId == null || maxId == DBNull.Value ? 0 : Convert.ToInt32(maxId)) + 1;
            lblregdid.Text =  "STD00" + nextNumber ;
            con.Close();

        }
        /// <summary>
        /// Binds only sessions whose status is Active, with no placeholder, so the first active
        /// session is preselected. If there are none, the list stays empty.
        /// </summary>
        private void Bind_Active_Session()
        {
            //declaring SQLConnection
            using (SqlConnection conn = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("select * from tblsession where status='Active'", conn);
                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count != 0)
                {
                    ddlsession.DataSource = dt;
                    ddlsession.DataTextField = "Session";
                    ddlsession.DataValueField = "sessionID";
                    ddlsession.DataBind();
                }
            }
        }
        /// <summary>
        /// A placeholder with value 0 is inserted only when tblClass has rows. BindBusRoute follows
        /// the same pattern for tblBusRoute.
        /// </summary>
        private void BindClass()
        {
            //declaring SQLConnection
            using (SqlConnection conn = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("select * from tblClass", conn);
                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count != 0)
                {
                    ddlclass.DataSource = dt;
                    ddlclass.DataTextField = "ClassName";
                    ddlclass.DataValueField = "ClassID";
                    ddlclass.DataBind();
                    ddlclass.Items.Insert(0, new System.Web.UI.WebControls.ListItem("---Select Class---", "0"));
                }
            }
        }
        private void BindBusRoute()
        {
            //declaring SQLConnection
            using (SqlConnection conn = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("select * from tblBusRoute", conn);
                conn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count != 0)
                {
                    ddlbusroute.DataSource = dt;
                    ddlbusroute.DataTextField = "BusRouteName";
                    ddlbusroute.DataValueField = "BusRouteID";
                    ddlbusroute.DataBind();
                    ddlbusroute.Items.Insert(0, new System.Web.UI.WebControls.ListItem("---Select Bus Route---", "0"));
                }
            }
        }
        /// <summary>
        /// Stores Max(StudentID)+1 as text under MaxStudentID in view state. On an empty table the
        /// sum is NULL, so the stored text is empty.
        /// </summary>
        protected void fetchmaxId()
        {
            using (SqlConnection conn = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("Select Max(StudentID)+1 as StudentID from tblStudent", conn);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dtab = new DataTable();
                da.Fill(dtab);
                if (dtab.Rows.Count > 0)
                {
                    //Set the Id in ViewState
                    this.ViewState["MaxStudentID"] = dtab.Rows[0]["StudentID"].ToString();
                }
            }
        }
        //function use for INSERT new record
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Both ids are worked out again at submit time so the insert uses the current
            // maximum, not the one from page load.
            getautostudentid();
            // Both ids come from the same maximum, so student id 42 is paired with STD0042.
            autoincrement_regd_id();
            using (SqlConnection conn = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    //Inset Student Data in (tblStudent) Table
                    cmd.CommandText = "INSERT INTO tblStudent(studentid,sessionid,classid,busrouteid,studentname,regdid,fathername,mothername,dob,gender,category,religion,admissiondate,address,mobileno,photo,studenttype) VALUES (@studentid,@sessionid,@classid,@busrouteid,@studentname,@regdid,@fathername,@mothername,@dob,@gender,@category,@religion,@admissiondate,@address,@mobileno,@photo,@studenttype)";
                    cmd.Parameters.AddWithValue("@studentid", lblstudentid.Text);
                    // SelectedItem is null when the session list is empty, so this line needs at
                    // least one active session.
                    cmd.Parameters.AddWithValue("@sessionid", ddlsession.SelectedItem.Value);
                    cmd.Parameters.AddWithValue("@classid", ddlclass.SelectedItem.Value);
                    cmd.Parameters.AddWithValue("@busrouteid", ddlbusroute.SelectedItem.Value);
                    cmd.Parameters.AddWithValue("@studentname", txtstudentname.Text);
                    cmd.Parameters.AddWithValue("@regdid", lblregdid.Text);
                    cmd.Parameters.AddWithValue("@fathername", txtfather.Text);
                    cmd.Parameters.AddWithValue("@mothername", txtmother.Text);
                    // Dates and text fields are passed as strings, and the server converts them to
                    // the column types. A dropdown's Text, as used on the next lines, is its
                    // selected value.
                    cmd.Parameters.AddWithValue("@dob", txtdob.Text);
                    cmd.Parameters.AddWithValue("@gender", ddlgender.Text);
                    cmd.Parameters.AddWithValue("@category", ddlcategory.Text);
                    cmd.Parameters.AddWithValue("@religion", ddlreligion.Text);
                    cmd.Parameters.AddWithValue("@admissiondate", txtadmdate.Text);
                    cmd.Parameters.AddWithValue("@address", txtaddress.Text);
                    cmd.Parameters.AddWithValue("@mobileno", txtmobileno.Text);
                    //function to read byt format from the image
                    cmd.Parameters.AddWithValue("@photo", GetBinaryFormat());
                    cmd.Parameters.AddWithValue("@studenttype", studenttype.Text);

                    //open connection
                    cmd.Connection = conn;
                    conn.Open();
                    //fetching data in backend
                    cmd.ExecuteNonQuery();
                    //close connection  
                    conn.Close();

                    //function for insert new record in tbldiscount table
                    InsertDiscount();
                }

            }
            // A redirect to the same URL turns the next load into a fresh GET. That clears the
            // form and runs the first-load branch again, and a browser refresh does not repeat the
            // POST.
            Response.Redirect(Request.Url.AbsoluteUri);
        }
        /// <summary>
        /// Adds the matching tbldiscount row with a total of 0 and empty particulars. It is keyed
        /// by the class and student id that the controls still hold from the insert.
        /// </summary>
        private void InsertDiscount()
        {
            //Get the connection string from web.config
            using (SqlConnection conn = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    //Inset Student Discount Data in (tbldiscount) Table
                    cmd.CommandText = "INSERT INTO tbldiscount(classid,studentid,totaldiscount,particulars) VALUES (@classid,@studentid,@totaldiscount,@particulars)";
                    cmd.Parameters.AddWithValue("@classid", ddlclass.SelectedItem.Value);
                    cmd.Parameters.AddWithValue("@studentid", lblstudentid.Text);
                    cmd.Parameters.AddWithValue("@totaldiscount", 0);
                    cmd.Parameters.AddWithValue("@particulars", "");

                    //open connection
                    cmd.Connection = conn;
                    conn.Open();
                    //fetching data in backend
                    cmd.ExecuteNonQuery();
                    //close connection  
                    conn.Close();
                }
            }
        }
        #region USER DEFINED FUNCTION
        /// <summary>
        /// Returns the uploaded file's bytes for the photo column, or null when PostedFile is null.
        /// </summary>
        private byte[] GetBinaryFormat()
        {
            //get the image file stream

            byte[] imgbyteformat = null;

            if (fuphoto.PostedFile != null)
            {
                // The whole stream is read into memory in one call, sized by the stream's length.
                Stream img = fuphoto.PostedFile.InputStream;
                BinaryReader br = new BinaryReader(img);

                //Convert the image into binary format

                imgbyteformat = br.ReadBytes((int)img.Length);
            }
            return imgbyteformat;
        }
        #endregion
    }
}
