namespace MiriTra.Admin
{
    public partial class StaffAdvance
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlstaffname;
        protected global::System.Web.UI.WebControls.TextBox txtadvanceid;
        protected global::System.Web.UI.WebControls.TextBox txtstaffid;
        protected global::System.Web.UI.WebControls.TextBox txtdate;
        protected global::System.Web.UI.WebControls.TextBox txtamount;
        protected global::System.Web.UI.WebControls.TextBox txtparticulars;
        protected global::System.Web.UI.WebControls.Button btnsubmit;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidadvanceid;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.Button btnsearch;
        protected global::System.Web.UI.WebControls.GridView gvadvance;
    }
}
