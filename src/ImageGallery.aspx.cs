/*
 * Binds every image row whose content area is the gallery section to the repeater. This happens on
 * each request, postbacks included, so the list reflects the table's current rows every time.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace MiriTra
{
    public partial class ImageGallery : System.Web.UI.Page
    {
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                // The filter is a fixed literal, so no user input reaches the query text. Fill
                // opens and closes the connection itself.
                using (SqlDataAdapter sda = new SqlDataAdapter("SELECT * FROM tblimages where ContentArea='Image Gallery'", con))
                {
                    DataTable dt = new DataTable();
                    sda.Fill(dt);
                    Repeater1.DataSource = dt;
                    Repeater1.DataBind();
                }
            }
        }

        protected System.Web.UI.HtmlControls.HtmlForm form1;


        protected System.Web.UI.WebControls.Repeater Repeater1;
    }

}
