/*
 * Provides the Crystal Reports cache wrapper for A4_OrderRpt. The caching layer calls CreateReport
 * to build a fresh report and reads the fixed cache settings exposed here.
 */
namespace PrintXP.DotMatrix.Templates.A4.Order
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA4_OrderRpt : Component, ICachedReport
    {
        public CachedA4_OrderRpt()
        {
        }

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
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                // Database logon information is never shared between cached instances.
                return false;
            }
            set
            {
            }
        }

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
            }
        }

        /// <summary>
        /// Builds a new report on every call and hands it this component's Site, so the report
        /// joins the same container context.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            A4_OrderRpt rpt = new A4_OrderRpt();
            rpt.Site = base.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Returning null means no request-specific cache key is added.
            return null;
        }
    }
}
