using System.Web.UI.WebControls;

namespace MiriTra.Controls
{
    /// <summary>
    /// The GridView of every page (Web.config maps the tag to this class). Mono's GridView takes a
    /// "Delete" command's argument as a row index and throws when no row has that index; the pages
    /// pass a record id there, as .NET allows. Like .NET, a Delete for an index with no row only
    /// raises RowDeleting.
    /// </summary>
    public class GridView : System.Web.UI.WebControls.GridView
    {
        public override void DeleteRow(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < Rows.Count)
                base.DeleteRow(rowIndex);
            else
                OnRowDeleting(new GridViewDeleteEventArgs(rowIndex));
        }
    }
}
