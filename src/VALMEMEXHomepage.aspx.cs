/*
 * Home page code-behind; Page_Load is empty, so the page runs no code of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MiriTra
{
    public partial class VALMEMEXHomepage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }   

}
