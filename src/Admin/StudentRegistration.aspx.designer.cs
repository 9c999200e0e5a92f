namespace MiriTra.Admin
{
    public partial class StudentRegistration
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlsession;
        protected global::System.Web.UI.WebControls.Label lblstudentid;
        protected global::System.Web.UI.WebControls.Label lblregdid;
        protected global::System.Web.UI.WebControls.TextBox txtstudentname;
        protected global::System.Web.UI.WebControls.TextBox txtfather;
        protected global::System.Web.UI.WebControls.TextBox txtmother;
        protected global::System.Web.UI.WebControls.TextBox txtdob;
        protected global::System.Web.UI.WebControls.DropDownList ddlgender;
        protected global::System.Web.UI.WebControls.DropDownList ddlcategory;
        protected global::System.Web.UI.WebControls.DropDownList ddlreligion;
        protected global::System.Web.UI.WebControls.TextBox txtadmdate;
        protected global::System.Web.UI.WebControls.DropDownList ddlclass;
        protected global::System.Web.UI.WebControls.TextBox txtaddress;
        protected global::System.Web.UI.WebControls.TextBox txtmobileno;
        protected global::System.Web.UI.WebControls.FileUpload fuphoto;
        protected global::System.Web.UI.WebControls.DropDownList studenttype;
        protected global::System.Web.UI.WebControls.DropDownList ddlbusroute;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
