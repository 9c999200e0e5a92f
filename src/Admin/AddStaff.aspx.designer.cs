namespace MiriTra.Admin
{
    public partial class AddStaff
    {
        protected global::System.Web.UI.WebControls.TextBox txtstaff;
        protected global::System.Web.UI.WebControls.HiddenField hddautostaffid;
        protected global::System.Web.UI.WebControls.HiddenField hddstaffregdid;
        protected global::System.Web.UI.WebControls.TextBox txtaddress;
        protected global::System.Web.UI.WebControls.TextBox txtmobile;
        protected global::System.Web.UI.WebControls.DropDownList ddlgender;
        protected global::System.Web.UI.WebControls.TextBox txtjoindate;
        protected global::System.Web.UI.WebControls.DropDownList ddlstatus;
        protected global::System.Web.UI.WebControls.TextBox txtquli;
        protected global::System.Web.UI.WebControls.TextBox txtbasicsalary;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.WebControls.Button btnupdate;
        protected global::System.Web.UI.WebControls.Label lblmessage;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidstaffid;
        protected global::System.Web.UI.WebControls.GridView gvStaff;
    }
}
