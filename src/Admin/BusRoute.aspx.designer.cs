namespace MiriTra.Admin
{
    public partial class BusRoute
    {
        protected global::System.Web.UI.WebControls.TextBox txtbusroute;
        protected global::System.Web.UI.WebControls.TextBox txtbusfee;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidBusRouteID;
        protected global::System.Web.UI.WebControls.GridView gvDepartments;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}
