namespace MiriTra
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.TextBox txtuserloginName;
        protected global::System.Web.UI.WebControls.TextBox txtuserloginpass;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Button btnsignin;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.LinkButton lbForgotPass;
    }
}
