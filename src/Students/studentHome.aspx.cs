/*
 * Shows the signed-in student's profile. The login name is taken from the session into a hidden
 * field. On the first load, the tblstudent row whose regdid equals that value fills the labels.
 * GetImage then looks the row up again by the displayed student id and shows the photo as an
 * inline data URI. Any exception inside the try block is swallowed, leaving the remaining labels
 * blank.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace MiriTra.Students
{
    public partial class studentHome : System.Web.UI.Page
    {
        String CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This sits outside the try, so a session without "loginname" throws here and the
            // error is not caught.
            hddloginname.Value = Session["loginname"].ToString();
            try
            {
                if (!IsPostBack)
                {
                    using (SqlConnection conn = new SqlConnection(CS))
                    {
                        using (SqlCommand cmd = new SqlCommand("SELECT * FROM tblstudent WHERE regdid = @regdid"))
                        {
                            cmd.Parameters.AddWithValue("@regdid", hddloginname.Value);
                            cmd.CommandType = CommandType.Text;
                            cmd.Connection = conn;
                            conn.Open();
                            using (SqlDataReader sdr = cmd.ExecuteReader())
                            {
                                // The result of Read is not checked; with no matching row, the
                                // next indexer throws and the empty catch leaves every label
                                // blank.
                                sdr.Read();
                                lblstudentid.Text = sdr["studentid"].ToString();
                                lblstudentname.Text = sdr["studentname"].ToString();
                                lblfathername.Text = sdr["fathername"].ToString();
                                lblmother.Text = sdr["mothername"].ToString();
                                lblgender.Text = sdr["gender"].ToString();
                                // Must come after lblstudentid is set, because GetImage parses
                                // that label's text.
                                GetImage();
                                // "-BS" is appended to the stored value as given.
                                lbldob.Text = sdr["dob"].ToString() +"-BS";
                                lbladmdate.Text = sdr["admissiondate"].ToString() + "-BS";
                                lbladdress.Text = sdr["address"].ToString();
                                lblmobileno.Text = sdr["mobileno"].ToString();
                            }
                            conn.Close();
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Parses the student id from the label, which throws on non-numeric text; because GetImage
        /// is called inside Page_Load's try, the catch there absorbs it. The row is loaded into a
        /// DataTable, and the image is shown only when a row exists and its photo is not null.
        /// </summary>
        private void GetImage()
        {
            using (SqlConnection conn = new SqlConnection(CS))
            {
                conn.Open();
                int id = Convert.ToInt32(lblstudentid.Text);
                SqlCommand com = new SqlCommand("Select * from tblStudent where studentid="+ id, conn);
                com.CommandType = CommandType.Text;
                SqlDataAdapter sda = new SqlDataAdapter(com);
                DataTable dt = new DataTable();
                sda.Fill(dt);
                if(dt.Rows.Count>0 && dt.Rows[0]["photo"] != DBNull.Value)
                {
                    img_binary.Visible = true;
                    byte[] bytes = (byte[])dt.Rows[0]["photo"];
                    string strBase64 = Convert.ToBase64String(bytes, 0, bytes.Length);
                    // The bytes are always labelled image/png, whatever format they hold.
                    img_binary.ImageUrl = "data:image/png;base64," + strBase64;
                }
            }
        }
    }
}
