namespace MiriTra.Admin
{
    public partial class SchoolProfile
    {
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtusername;
        protected global::System.Web.UI.WebControls.TextBox txtpassword;
        protected global::System.Web.UI.WebControls.TextBox txtconfirmpassword;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtCompany;
        protected global::System.Web.UI.WebControls.TextBox txtPhone;
        protected global::System.Web.UI.WebControls.TextBox txtAddress;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.WebControls.TextBox txtZipcode;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtEmailPassword;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
