/*
 * Code-behind for a page whose Page_Load does no work.
 */
using System;
namespace MiriTra
{
    public partial class About_Us : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
