/*
 * Code-behind for a page whose load handler does nothing.
 */
using System;

namespace MiriTra
{
    public partial class Contact : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
