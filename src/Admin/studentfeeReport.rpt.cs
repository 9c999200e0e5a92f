/*
 * Ties the Crystal Reports file studentfeeReport.rpt to a typed report class and a cache
 * component. studentfeeReport names the embedded resource the engine loads and exposes the
 * report's first five sections by position. CachedstudentfeeReport lets a report cache create new
 * instances through CreateReport, using the default timeout and the default cache key.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;

namespace MiriTra.Admin
{
    /// <summary>
    /// Summary description for studentfeeReport.
    /// </summary>
    public class studentfeeReport : ReportClass
    {
        public studentfeeReport()
        {
        }
        
        public override string ResourceName
        {
            get
            {
                return "studentfeeReport.rpt";
            }
            // Assignments are ignored, and the same holds for the other overridden properties, so
            // these values cannot be changed at run time.
            set	
            {
                // do nothing
            }
        }
        
        // NewGenerator must be true or this class will not work
        public override bool NewGenerator
        {
            get
            {
                return true;
            }
            set	
            {
                // do nothing
            }
        }
        
        public override string FullResourceName
        {
            get
            {
                // This must match the embedded resource name of the .rpt file, namespace included,
                // for the report to load.
                return "MiriTra.Admin.studentfeeReport.rpt";
            }
            set	
            {
                // do nothing
            }
        }

        /// <summary>
        /// Section1 to Section5 read indexes 0 to 4 of ReportDefinition.Sections. Reading an index
        /// past the report's section count throws.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                return base.ReportDefinition.Sections[0];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return base.ReportDefinition.Sections[1];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return base.ReportDefinition.Sections[2];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return base.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return base.ReportDefinition.Sections[4];
            }
        }
    }

    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions),"report.bmp")]
    public class CachedstudentfeeReport : Component, ICachedReport
    {
        public CachedstudentfeeReport()
        {
        }
        
        /// <summary>
        /// Allows instances of this report to be held in the report cache.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set	
            {
                // do nothing
            }
        }
        
        /// <summary>
        /// Returns false, so the logon details are not shared; assignments are ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set	
            {
                // do nothing
            }
        }        
        
        /// <summary>
        /// Uses the cache's default timeout; setting a different value has no effect.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set	
            {
                // do nothing
            }
        }        
        
        /// <summary>
        /// Builds a new report on every call and gives it this component's Site, so it joins the
        /// same hosting container.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            ReportDocument reportHelper = new studentfeeReport();
            reportHelper.Site = this.Site;
            return reportHelper;
        }
        
        
        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Use the default cache key.
            // the cache key is used to find the report instance in the cache server.            
            // Returning null makes the cache use its default key for this report.
            return null;
        }
    }
}
