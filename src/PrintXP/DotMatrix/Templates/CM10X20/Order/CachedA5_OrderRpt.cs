/*
 * Provides a cacheable factory component for the A5_OrderRpt report. It implements ICachedReport
 * with fixed values, since every setter ignores assignments, and each CreateReport call returns a
 * new A5_OrderRpt that carries this component's Site.
 */
namespace PrintXP.DotMatrix.Templates.CM10X20.Order {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA5_OrderRpt : Component, ICachedReport {
        public CachedA5_OrderRpt() {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut {
            get {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }

        public virtual ReportDocument CreateReport() {
            // A fresh report is built per call, and Site is copied so that the report shares this
            // component's container.
            return new A5_OrderRpt { Site = base.Site };
        }

        public virtual string GetCustomizedCacheKey(RequestContext request) {
            // Null means this component supplies no custom cache key.
            return null;
        }
    }
}
