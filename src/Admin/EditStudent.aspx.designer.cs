namespace MiriTra.Admin
{
    public partial class EditStudent
    {
        protected global::System.Web.UI.WebControls.Label regdid;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox txtstudentname;

        protected global::System.Web.UI.WebControls.TextBox txtfathername;

        protected global::System.Web.UI.WebControls.TextBox txtmothername;

        protected global::System.Web.UI.WebControls.TextBox txtdob;

        protected global::System.Web.UI.WebControls.DropDownList ddlgender;

        protected global::System.Web.UI.WebControls.DropDownList ddlcategory;

        protected global::System.Web.UI.WebControls.DropDownList ddlreligion;

        protected global::System.Web.UI.WebControls.TextBox txtadmdate;

        protected global::System.Web.UI.WebControls.TextBox txtmobileno;

        protected global::System.Web.UI.WebControls.TextBox txtaddress;

        protected global::System.Web.UI.WebControls.DropDownList ddlstudenttype;

        protected global::System.Web.UI.WebControls.DropDownList ddlbusroute;

        protected global::System.Web.UI.WebControls.DropDownList ddlclass;

        protected global::System.Web.UI.WebControls.Image img_binary;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
