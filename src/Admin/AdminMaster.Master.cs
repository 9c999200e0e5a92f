/*
 * Master page for the admin area. Its logout button ends the session and sends the user to the
 * public home page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MiriTra.Admin
{
    public partial class AdminMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnLogout_Click(object sender, EventArgs e)
        {
            // Abandon takes effect only when the request ends, so RemoveAll also empties the
            // session for the rest of this request.
            Session.Abandon();
            Session.RemoveAll();
            Response.Redirect("~/VALMEMEXHomepage.aspx");
        }
    }
}
