/*
 * Defines two pages. PrintFeeReceipt declares dropdowns and an image but does nothing on load,
 * while ReceiptForm shows one student's fee receipt. ReceiptForm reads the student id from the
 * query string, runs the sp_Feepayment stored procedure into the typed sp_dataset, and hands it to
 * the studentfeeReport.rpt layout in the viewer. The report is kept in a field so that Page_Unload
 * can release what Page_Load loaded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace MiriTra.Admin
{
    public class PrintFeeReceipt : System.Web.UI.Page
    {
        protected DropDownList DropDownList1;
        protected DropDownList DropDownList3;
        protected System.Web.UI.WebControls.Image img_binary;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
    public class ReceiptForm : System.Web.UI.Page
    {
        int student_id;
        ReportDocument crystalReport;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
        string CS = System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or non-numeric studentid throws here, before the report is loaded.
            student_id = Convert.ToInt32(Request.QueryString["studentid"].ToString());


            crystalReport = new ReportDocument();
            crystalReport.Load(Server.MapPath("studentfeeReport.rpt"));
            sp_dataset ds = GetData();

            crystalReport.SetDataSource(ds);



            CrystalReportViewer1.ReportSource = crystalReport;
            // Hides the viewer's side tool panel.
            CrystalReportViewer1.ToolPanelView = CrystalDecisions.Web.ToolPanelViewType.None;


        }

        private sp_dataset GetData()
        {

            SqlCommand cmd = new SqlCommand("sp_Feepayment");
            using (SqlConnection con = new SqlConnection(CS))
            {


                using (SqlDataAdapter _da = new SqlDataAdapter())
                {

                    cmd.Connection = con;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Reads the student_id field, so Page_Load must set it before GetData is
                    // called.
                    cmd.Parameters.Add("@studentid", SqlDbType.Int).Value = student_id;
                    _da.SelectCommand = cmd;

                    using (sp_dataset ds = new sp_dataset())
                    {
                        // Filling by this name puts the rows into the typed dataset's table of
                        // that name, matched without regard to case. A name that matched no table
                        // would add a new table instead.
                        _da.Fill(ds, "sp_feepayment");
                        return ds;

                    }
                }
            }

        }

        protected void CrystalReportViewer1_Init(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closes the report once the viewer has rendered it, so no report stays open after the request.
        /// </summary>
        protected void Page_Unload(object sender, EventArgs e)
        {
            if (crystalReport != null)
            {
                crystalReport.Close();
                crystalReport.Dispose();
            }
        }

    }
}
