/*
 * Code-behind for a page with a server form and an empty load handler.
 */
using System;

namespace MiriTra
{
    public partial class PrincipalMessage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
