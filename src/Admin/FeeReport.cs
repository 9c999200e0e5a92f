/*
 * Pairs a strongly typed wrapper for the FeeReport.rpt layout with a cache-aware factory for it.
 * FeeReport tells the Crystal engine which embedded report resource to load and exposes the
 * report's first five sections by position. CachedFeeReport lets a viewer cache the report: it
 * declares the report cacheable with the library's default timeout, does not share database logon
 * info, and builds a fresh FeeReport whenever one is needed.
 */
using System;
using System.Web;
using System.Drawing;

namespace MiriTra.Admin
{
    public class FeeReport : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public FeeReport()
        {
        }

        /// <summary>
        /// The setters on this property and the next two ignore assignments, so these properties
        /// always return the fixed values in their getters.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "FeeReport.rpt";
            }
            set
            {
            }
        }

        public override bool NewGenerator
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override string FullResourceName
        {
            get
            {
                // This is the name looked up among the assembly's embedded resources, so it must
                // change whenever the .rpt file's namespace or folder changes.
                return "MiriTra.Admin.FeeReport.rpt";
            }
            set
            {
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                // Sections are fetched by index only. If the .rpt gains, loses or reorders
                // sections, these properties return different sections, and a layout with fewer
                // than five sections makes the higher-numbered ones throw.
                return this.ReportDefinition.Sections[0];
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }
    }

    [System.Drawing.ToolboxBitmap(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedFeeReport : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport
    {

        public CachedFeeReport()
        {
        }

        /// <summary>
        /// Always true, so a viewer that works with ICachedReport may cache this report. The empty
        /// setter ignores changes.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns false, so logon info is not shared across cached reports.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.Browsable(false)]
        public virtual global::System.TimeSpan CacheTimeOut
        {
            get
            {
                // The timeout is the library's default constant and is not configured here.
                return global::CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        /// <summary>
        /// Each call builds a new FeeReport and passes this component's Site to it, so the report
        /// joins the same container when one exists.
        /// </summary>
        public virtual global::CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
        {
            global::MiriTra.Admin.FeeReport rpt = new global::MiriTra.Admin.FeeReport();
            rpt.Site = this.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request)
        {
            // Returning null supplies no custom cache key, which leaves keying to the library's
            // default handling.
            return null;
        }
    }
}
