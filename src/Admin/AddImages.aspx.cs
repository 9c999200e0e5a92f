/*
 * Uploads images into the site's ~/images folder, records each one in tblImages with a description
 * and content area, and lists and deletes them through a grid. An upload first reads the next id
 * with fetchmaxId and prefixes it to the file name, then saves the file and inserts the row. A
 * delete passes the row id through ViewState to fetchURL to find the stored path, removes the row,
 * then removes the file from disk. The ViewState keys MaxId, imageid and ImgUrl carry values
 * between these helpers within one request.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

namespace MiriTra.Admin
{
    public partial class AddImages : System.Web.UI.Page
    {
        string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindImageGrid();
                // Tags header cells with data attributes read by a client-side table script;
                // TableHeader makes the header row render inside a thead element. This needs a
                // header row with at least four cells.
                this.GridView1.HeaderRow.Cells[0].Attributes["data-class"] = "expand";
                this.GridView1.HeaderRow.Cells[1].Attributes["data-hide"] = "phone";
                this.GridView1.HeaderRow.Cells[2].Attributes["data-hide"] = "phone";
                this.GridView1.HeaderRow.Cells[3].Attributes["data-hide"] = "phone";
                this.GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }

        protected void fetchmaxId()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                // The +1 gives the id the next row is expected to get: a maximum of 41 yields 42.
                // On an empty table MAX is NULL, yet a row still comes back; its DBNull becomes an
                // empty string, so no prefix is added.
                SqlCommand cmd = new SqlCommand("Select Max(imageid)+1 as imageid from tblImages", con);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    ViewState["MaxId"] = dt.Rows[0]["imageid"].ToString();
                }
            }
        }

        protected void BtnSubmit_Click(object sender, EventArgs e)
        {
            if (FileUpload1.HasFile)
            {
                // Holds only the extension, lowercased so ".JPG" and ".jpg" pass the same check
                // below.
                string filepath = Path.GetExtension(FileUpload1.FileName).ToLower();
                fetchmaxId();
                string imageid = ViewState["MaxId"].ToString();
                // Prefixing the id keeps same-named uploads apart: photo.png becomes 42photo.png.
                string UniqueFileName = imageid + Path.GetFileName(FileUpload1.FileName);
                // Stored app-relative, so Server.MapPath can resolve it to a disk path when the
                // image is deleted.
                string imgurl = "~/images/" + UniqueFileName;

                if (UniqueFileName != string.Empty)
                {
                    try
                    {
                        // A disallowed extension returns before the insert, so no row is added for
                        // a file that was not saved.
                        if (filepath == ".gif" || filepath == ".jpg" || filepath == ".jpeg" || filepath == ".png" || filepath == ".swf" || filepath == ".bmp")
                        {
                            FileUpload1.SaveAs(Server.MapPath("~/images/") + UniqueFileName);
                        }
                        else
                        {
                            Response.Write("You can upload only jpg, gif, swf, bmp files…");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                // Reached only when a file was posted and its extension passed the check above.
                using (SqlConnection myConnection = new SqlConnection(CS))
                {
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandText = "Insert into tblImages(Name,ImgPath,Description,ContentArea) values(@Name,@ImgPath,@Description,@ContentArea)";
                        cmd.Parameters.AddWithValue("@Name", UniqueFileName);
                        cmd.Parameters.AddWithValue("@ImgPath", imgurl);
                        cmd.Parameters.AddWithValue("@Description", txtdescription.Text);
                        cmd.Parameters.AddWithValue("@ContentArea", ddlContentArea.Text);
                        cmd.Connection = myConnection;
                        myConnection.Open();
                        cmd.ExecuteNonQuery();
                        myConnection.Close();
                        txtdescription.Text = "";
                        BindImageGrid();
                    }
                }
            }
        }
        private void BindImageGrid()
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                using (SqlDataAdapter sda = new SqlDataAdapter("SELECT * FROM tblimages", myConnection))
                {
                    DataTable dt = new System.Data.DataTable();
                    sda.Fill(dt);
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Does nothing with NewPageIndex, so the grid keeps its current page.
        /// </summary>
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {

        }

        /// <summary>
        /// A "Delete" command bound in code raises RowDeleting, and the grid throws when that event
        /// is unhandled; this handler prevents that.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
        }

        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                int rowid = Convert.ToInt32(e.CommandArgument);
                // fetchURL reads the id from ViewState, so it has to be stored before that call.
                ViewState["imageid"] = rowid;
                // The path must be read before the row is deleted, because the lookup needs the
                // row to exist.
                fetchURL();
                using (SqlConnection myConnection = new SqlConnection(CS))
                {
                    SqlCommand comm = new SqlCommand("Delete from tblimages where imageid=@imageid", myConnection);
                    comm.Parameters.AddWithValue("@imageid", rowid);
                    myConnection.Open();
                    comm.ExecuteNonQuery();
                    myConnection.Close();
                    BindImageGrid();
                    string ImgURL = ViewState["ImgUrl"].ToString();
                    string fullpath = Server.MapPath(ImgURL);
                    // The file is removed only after the database row is gone; ImgUrl is the
                    // ~/images path saved at upload.
                    System.IO.File.Delete(fullpath);
                }
            }

        }
        protected void fetchURL()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("Select imgpath from tblimages where imageid=@imageid", con);
                // The id comes from ViewState["imageid"], set by GridView1_RowCommand just before
                // this call; if no row matches, ImgUrl keeps whatever it held.
                cmd.Parameters.AddWithValue("@imageid", ViewState["imageid"]);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    ViewState["ImgUrl"] = dt.Rows[0]["imgpath"].ToString();
                }
            }
        }
        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
