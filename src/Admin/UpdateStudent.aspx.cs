/*
 * Shows every row of the student table in a repeater. The query runs only on the first GET; on
 * postbacks the repeater's items come back from view state, so nothing is read again. The
 * connection string is read from configuration when the page object is created.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace MiriTra.Admin
{
    public partial class UpdateStudent : System.Web.UI.Page
    {
        /// <summary>
        /// Read when the page object is constructed. A missing entry makes the indexer return null,
        /// so every request to this page throws before Page_Load runs.
        /// </summary>
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindrptDetails();
            }
        }

        private void BindrptDetails()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand("select * from tblStudent", con))
                {
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        // Fill opens and closes the connection itself, so no explicit Open is
                        // needed. An empty table still binds, and the repeater then renders no
                        // items.
                        da.Fill(dt);
                        rptItemDetails.DataSource = dt;
                        rptItemDetails.DataBind();
                    }
                }
            }
        }

        protected void GetModelData(object sender, EventArgs e)
        {

        }

        protected System.Web.UI.WebControls.Repeater rptItemDetails;


        protected System.Web.UI.HtmlControls.HtmlInputText txt_AddCategory;

        protected System.Web.UI.HtmlControls.HtmlButton btn_AddCategory;

        protected System.Web.UI.WebControls.DropDownList ddl_Category;

        protected System.Web.UI.HtmlControls.HtmlInputText txtItemName;

        protected System.Web.UI.HtmlControls.HtmlInputText txt_Description;

        protected System.Web.UI.HtmlControls.HtmlInputText txt_Price;

        protected System.Web.UI.HtmlControls.HtmlButton btn_AddItem;
    }
}
