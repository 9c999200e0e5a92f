/*
 * Master page class whose Page_Load is empty, so it runs no code of its own on each request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace MiriTra
{
    public partial class VALMEMEXMaster : System.Web.UI.MasterPage
    {
        

        protected void Page_Load(object sender, EventArgs e)
        {
            

            
        }
    }

}
