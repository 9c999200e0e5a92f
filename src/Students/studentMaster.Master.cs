/*
 * Master page for the student area, whose logout button ends the session and redirects to the site
 * home page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MiriTra.Students
{
    public partial class studentMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnLogout_Click(object sender, EventArgs e)
        {
            // Abandon takes effect at the end of the request, so the Remove calls still act on the
            // current session.
            Session.Abandon();
            Session.Remove("loginname");
            Session.Remove("PWD");
            Response.Redirect("~/VALMEMEXHomepage.aspx");
        }
    }
}
