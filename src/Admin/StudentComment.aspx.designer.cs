namespace MiriTra.Admin
{
    public partial class StudentComment
    {
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
