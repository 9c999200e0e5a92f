namespace MiriTra.Admin
{
    public partial class AddClass
    {
        protected global::System.Web.UI.WebControls.Label lblClassID;
        protected global::System.Web.UI.WebControls.TextBox txtClassName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorUsername;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
