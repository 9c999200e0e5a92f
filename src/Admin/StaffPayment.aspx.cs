/*
 * Page with no server-side behaviour: Page_Load is empty and nothing else is handled.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace MiriTra.Admin
{
    public partial class StaffPayment : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
