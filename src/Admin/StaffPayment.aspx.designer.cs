namespace MiriTra.Admin
{
    public partial class StaffPayment
    {
        protected global::System.Web.UI.WebControls.TextBox txtclass;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.TextBox TextBox2;
        protected global::System.Web.UI.WebControls.TextBox TextBox3;
    }
}
