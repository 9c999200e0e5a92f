// Stand-in for the Crystal Reports runtime, which can't be had here. It holds only the members the
// site calls. A report layout (.rpt) can't be read: Load only checks that the file is there, the
// viewer renders the rows of the report's data as an HTML table, and the PDF export lists those rows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CrystalDecisions.Shared
{
    /// <summary>
    /// Every report type here keeps only a list of data tables. SetDataSource replaces that list,
    /// Close empties it, and the viewer and ExportToHttpResponse both read it, so a report shows
    /// nothing until SetDataSource has been called.
    /// </summary>
    public enum ExportFormatType { NoFormat, PortableDocFormat }

    public class ExportOptions { }

    public class RequestContext { }
}

namespace CrystalDecisions.ReportSource
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    using CrystalDecisions.Shared;

    public class Section
    {
        public string Name { get; internal set; }
    }

    /// <summary>
    /// Sections is the same fixed list of five for every report, whatever the .rpt holds, whereas
    /// in Crystal Reports it comes from the loaded layout.
    /// </summary>
    public class ReportDefinition
    {
        // The five sections every report layout starts with.
        public List<Section> Sections { get; } = new List<Section>
        {
            new Section { Name = "ReportHeaderSection1" }, new Section { Name = "PageHeaderSection1" },
            new Section { Name = "DetailSection1" }, new Section { Name = "ReportFooterSection1" },
            new Section { Name = "PageFooterSection1" }
        };
    }

    public class ReportDocument : Component
    {
        readonly List<DataTable> tables = new List<DataTable>();

        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        public IList<DataTable> Tables => tables;

        public void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new LoadSaveReportException("Load report failed: " + filename);
        }

        public void Close() => tables.Clear();

        public void SetDataSource(DataSet dataSet)
        {
            tables.Clear();
            foreach (DataTable table in dataSet.Tables)
                tables.Add(table);
        }

        public void SetDataSource(DataTable dataTable)
        {
            tables.Clear();
            tables.Add(dataTable);
        }

        public void ExportToHttpResponse(ExportFormatType formatType, HttpResponse response, bool asAttachment, string attachmentName)
        {
            // Any format other than PDF throws here, while the Crystal Reports runtime exports to
            // other formats as well.
            if (formatType != ExportFormatType.PortableDocFormat)
                throw new NotSupportedException(formatType.ToString());
            var lines = new List<string>();
            foreach (DataTable table in tables)
                foreach (DataRow row in table.Rows)
                {
                    var cells = new List<string>();
                    foreach (DataColumn column in table.Columns)
                        cells.Add(column.ColumnName + ": " + Convert.ToString(row[column], CultureInfo.InvariantCulture));
                    lines.Add(string.Join("  ", cells));
                }
            response.Clear();
            response.ContentType = "application/pdf";
            response.AddHeader("Content-Disposition", (asAttachment ? "attachment" : "inline") + "; filename=\"" + attachmentName + ".pdf\"");
            response.BinaryWrite(Pdf(attachmentName, lines));
            response.End();
        }

        // A one-page PDF whose text is the title followed by one line a row.
        static byte[] Pdf(string title, List<string> lines)
        {
            var text = new StringBuilder("BT /F1 8 Tf 30 800 Td 11 TL\n");
            foreach (string line in new[] { title }.Concat(lines))
                text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            text.Append("ET");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 1190 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + Encoding.ASCII.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }

    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }
        public virtual bool NewGenerator { get; set; }
        public virtual string FullResourceName { get; set; }
    }

    public class LoadSaveReportException : Exception
    {
        public LoadSaveReportException(string message) : base(message) { }
    }
}

namespace CrystalDecisions.Web
{
    using CrystalDecisions.CrystalReports.Engine;

    public enum ToolPanelViewType { None, GroupTree, ParameterPanel }

    public class CrystalReportViewer : WebControl
    {
        public object ReportSource { get; set; }
        /// <summary>
        /// This is stored but never read, so the rendered table is the same whatever panel is
        /// chosen.
        /// </summary>
        public ToolPanelViewType ToolPanelView { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var report = ReportSource as ReportDocument;
            if (report == null)
                return;
            foreach (DataTable table in report.Tables)
            {
                writer.Write("<table border=\"1\"><tr>");
                foreach (DataColumn column in table.Columns)
                    writer.Write("<th>" + HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
                writer.Write("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    writer.Write("<tr>");
                    foreach (DataColumn column in table.Columns)
                        writer.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(row[column], CultureInfo.InvariantCulture)) + "</td>");
                    writer.Write("</tr>");
                }
                writer.Write("</table>");
            }
        }
    }
}
