/*
 * Takes an admission application with two required image uploads: a student photo and a second
 * image stored in the bc column. Both files are saved under the site's images folder with random
 * names, then one row is inserted with the form fields and the two app-relative paths. If either
 * upload is missing or is not an image type, the click does nothing. After the insert, the fields
 * are reset and the browser is redirected to the same URL.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Web;

namespace MiriTra
{
    public partial class OnlineAdmissionForm : System.Web.UI.Page
    {
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString; 

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            //UPLOAD PROCESS for student photo
            string folderPath = Server.MapPath("~/images/");
            // GetFileName strips any directory part the client sent, so only the bare name is used
            // for the type check and the extension.
            string fileName1 = Path.GetFileName(FileUpload1.FileName);
            string fileName2 = Path.GetFileName(FileUpload2.FileName);
            // An empty name or a non-image type for either file ends the handler before anything
            // reaches disk or the database. No message is shown.
            if (!IsImageFile(fileName1) || !IsImageFile(fileName2))
            {
                return;
            }

            // A new GUID in N format (32 hex digits, no dashes) replaces the client's name but
            // keeps its extension. For example, photo.JPG becomes a 32-character name plus .JPG,
            // so two uploads with the same name cannot overwrite each other.
            string storedName1 = Guid.NewGuid().ToString("N") + Path.GetExtension(fileName1);
            string storedName2 = Guid.NewGuid().ToString("N") + Path.GetExtension(fileName2);
            FileUpload1.SaveAs(Path.Combine(folderPath, storedName1));
            FileUpload2.SaveAs(Path.Combine(folderPath, storedName2));

            // Stored as app-relative paths starting with ~/, matching the folder mapped above.
            string imgfilePath = "~/images/" + storedName1;
            string imgfilePath2 = "~/images/" + storedName2;

            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandText = "INSERT INTO tblOnlineAdm(fullname,dob,gender,enrolltype,category,religion,nationality,preschool,preclass,classtoadmitted,fathername,mothername,address,mobile,studentphoto,bc) " +
                                             "VALUES (@fullname,@dob,@gender,@enrolltype,@category,@religion,@nationality,@preschool,@preclass,@classtoadmitted,@fathername,@mothername,@address,@mobile,@studentphoto,@bc)";
                    cmd.Parameters.AddWithValue("@fullname", txtstudentname.Text);
                    cmd.Parameters.AddWithValue("@dob", txtdob.Text);
                    // For a DropDownList, Text returns the selected item's value, not its display
                    // text.
                    cmd.Parameters.AddWithValue("@gender", ddlgender.Text);
                    cmd.Parameters.AddWithValue("@enrolltype", ddlenrolltype.Text);
                    cmd.Parameters.AddWithValue("@category", ddlcategory.Text);
                    cmd.Parameters.AddWithValue("@religion", ddlreligion.Text);
                    cmd.Parameters.AddWithValue("@nationality", ddlnationality.Text);
                    cmd.Parameters.AddWithValue("@preschool", txtpreviousschool.Text);
                    cmd.Parameters.AddWithValue("@preclass", txtpreviousclass.Text);
                    cmd.Parameters.AddWithValue("@classtoadmitted", txtclassadmitted.Text);
                    cmd.Parameters.AddWithValue("@fathername", txtfather.Text);
                    cmd.Parameters.AddWithValue("@mothername", txtmother.Text);
                    cmd.Parameters.AddWithValue("@address", txtaddress.Text);
                    cmd.Parameters.AddWithValue("@mobile", txtmobileno.Text);
                    cmd.Parameters.AddWithValue("@studentphoto", imgfilePath);
                    cmd.Parameters.AddWithValue("@bc", imgfilePath2);
                    cmd.Connection = con;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // ResetFields leaves ddlnationality and txtclassadmitted unchanged. The
                    // redirect below rebuilds the page anyway.
                    ResetFields();
                }
            }

            // With no false argument, this redirect ends the response at once, so nothing after it
            // runs.
            Response.Redirect(Request.Url.AbsoluteUri);
        }

        private static bool IsImageFile(string fileName)
        {
            // Decides from the file name alone. MimeMapping looks up the type by extension and
            // never reads the file's bytes, so x.png passes. An unknown extension maps to
            // application/octet-stream and fails.
            return !string.IsNullOrEmpty(fileName)
                && MimeMapping.GetMimeMapping(fileName).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
        }

        private void ResetFields()
        {
            txtstudentname.Text = string.Empty;
            txtdob.Text = string.Empty;
            ddlgender.SelectedIndex = 0;
            ddlenrolltype.SelectedIndex = 0;
            ddlcategory.SelectedIndex = 0;
            ddlreligion.SelectedIndex = 0;
            txtpreviousschool.Text = string.Empty;
            txtpreviousclass.Text = string.Empty;
            txtfather.Text = string.Empty;
            txtmother.Text = string.Empty;
            txtaddress.Text = string.Empty;
            txtmobileno.Text = string.Empty;
        }

        /// <summary>
        /// Clears the form on the server without uploading or saving anything.
        /// </summary>
        protected void btnReset_Click(object sender, EventArgs e)
        {
            ResetFields();
        }

        protected System.Web.UI.WebControls.TextBox txtstudentname;

        protected System.Web.UI.WebControls.TextBox txtdob;

        protected System.Web.UI.WebControls.DropDownList ddlgender;

        protected System.Web.UI.WebControls.DropDownList ddlenrolltype;

        protected System.Web.UI.WebControls.DropDownList ddlcategory;

        protected System.Web.UI.WebControls.DropDownList ddlreligion;

        protected System.Web.UI.WebControls.DropDownList ddlnationality;

        protected System.Web.UI.WebControls.TextBox txtpreviousschool;

        protected System.Web.UI.WebControls.TextBox txtpreviousclass;

        protected System.Web.UI.WebControls.TextBox txtclassadmitted;

        protected System.Web.UI.WebControls.TextBox txtfather;

        protected System.Web.UI.WebControls.TextBox txtmother;

        protected System.Web.UI.WebControls.TextBox txtaddress;

        protected System.Web.UI.WebControls.TextBox txtmobileno;

        protected System.Web.UI.WebControls.FileUpload FileUpload1;

        protected System.Web.UI.WebControls.FileUpload FileUpload2;

        protected System.Web.UI.WebControls.Button btnSubmit;

        protected System.Web.UI.WebControls.Button btnReset;
    }

}
