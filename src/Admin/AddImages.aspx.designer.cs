namespace MiriTra.Admin
{
    public partial class AddImages
    {
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlContentArea;
        protected global::System.Web.UI.WebControls.TextBox txtdescription;
        protected global::System.Web.UI.WebControls.Button btnUpload;
        protected global::System.Web.UI.WebControls.Label Labelmsg;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
