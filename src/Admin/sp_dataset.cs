using System.Data;

namespace MiriTra.Admin
{
    /// <summary>
    /// Typed dataset for the sp_Feepayment result that the fee receipt report reads.
    /// </summary>
    public class sp_dataset : DataSet
    {
        public sp_dataset()
        {
            DataSetName = "sp_dataset";
            Tables.Add("sp_feepayment");
        }
    }
}
