namespace MiriTra.Admin
{
    public partial class Session
    {
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.Label lblsessionid;
        protected global::System.Web.UI.WebControls.TextBox txtsession;
        protected global::System.Web.UI.WebControls.TextBox txtdatefrom;
        protected global::System.Web.UI.WebControls.TextBox txtdateto;
        protected global::System.Web.UI.WebControls.RadioButton RadioButton1;
        protected global::System.Web.UI.WebControls.RadioButton RadioButton2;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.Label lblmessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
