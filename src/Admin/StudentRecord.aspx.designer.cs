namespace MiriTra.Admin
{
    public partial class studentRecord
    {
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.Button btnsearch;
        protected global::System.Web.UI.WebControls.GridView gvStudents;
    }
}
