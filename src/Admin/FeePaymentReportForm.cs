/*
 * Renders one student's fee payment rows as a PDF. Page_Load reads the student id from the query
 * string, loads that student's tblfeepayment rows, binds them to the FeeReport.rpt layout and
 * streams the result to the browser.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;


namespace MiriTra.Admin
{
    public class FeePaymentReportForm : System.Web.UI.Page
    {
        int student_id;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
        string CS = System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {

            // A missing studentid throws on ToString, and a non-numeric one throws in
            // Convert.ToInt32, before any query runs.
            student_id = Convert.ToInt32(Request.QueryString["studentid"].ToString());
          
            using (SqlConnection con = new SqlConnection(CS))
            {
                SqlDataAdapter da = new SqlDataAdapter("select * from tblfeepayment  where studentid=@studentid", con);
                da.SelectCommand.Parameters.Add("@studentid", SqlDbType.Int).Value = student_id;
                DataSet ds = new DataSet();
                da.Fill(ds);
                ReportDocument rd = new ReportDocument();
                rd.Load(Server.MapPath("FeeReport.rpt"));
                // Fill names its first table "Table", and a DataSet lookup by name falls back to a
                // case-insensitive match, so "table" finds it.
                rd.SetDataSource(ds.Tables["table"]);
                CrystalReportViewer1.ReportSource = rd;
                // Passing false sends the PDF inline rather than as a download, and the last
                // argument names the file.
                rd.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, Response, false, "Payment Information");

            }
        }
    }
} 
