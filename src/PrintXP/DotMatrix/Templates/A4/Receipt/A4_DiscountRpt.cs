/*
 * Exposes a discount report layout, embedded as an .rpt resource, as a typed Crystal Reports class
 * and pairs it with a cacheable factory component. A4_DiscountRpt maps six report sections and
 * three parameter fields (PriceDecimal, Hdate, Hno) to properties by their index in the report
 * definition. That mapping holds only while the .rpt keeps the same order. The overrides and the
 * cache settings return constants and ignore assignments. CachedA4_DiscountRpt.CreateReport builds
 * a new A4_DiscountRpt on each call and passes on its own Site.
 */
namespace PrintXP.DotMatrix.Templates.A4.Receipt {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

    public class A4_DiscountRpt : ReportClass {
        public A4_DiscountRpt() {
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 {
            get {
                return base.ReportDefinition.Sections[0];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section Section2 {
            get {
                return base.ReportDefinition.Sections[1];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                return base.ReportDefinition.Sections[2];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2 {
            get {
                // DetailSection2 is the fourth section (index 3), between Section3 and Section4,
                // so inserting a section in the layout ahead of it shifts every property from here
                // down by one.
                return base.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 {
            get {
                return base.ReportDefinition.Sections[4];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section Section5 {
            get {
                return base.ReportDefinition.Sections[5];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PriceDecimal {
            get {
                // PriceDecimal is the first parameter, at index 0, and Hdate and Hno follow at 1
                // and 2. That is one place later than in A4_AddressRep, so code that sets
                // parameters by index has to use this report's own order.
                return base.DataDefinition.ParameterFields[0];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter_Hdate {
            get {
                return base.DataDefinition.ParameterFields[1];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Hno {
            get {
                return base.DataDefinition.ParameterFields[2];
            }
        }

        public override bool NewGenerator {
            get {
                return true;
            }
            set {
            }
        }

        public override string FullResourceName {
            get {
                // The base class locates the layout by this namespace-qualified name, so it must
                // stay equal to the name of the embedded .rpt.
                return "PrintXP.DotMatrix.Templates.A4.Receipt.A4_DiscountRpt.rpt";
            }
            set {
            }
        }

        public override string ResourceName {
            get {
                return "A4_DiscountRpt.rpt";
            }
            set {
            }
        }
    }

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA4_DiscountRpt : Component, ICachedReport {
        public CachedA4_DiscountRpt() {
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                // Fixed at true; the empty setter discards assignments, just as it does for
                // ShareDBLogonInfo and CacheTimeOut below.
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual TimeSpan CacheTimeOut {
            get {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }

        public virtual ReportDocument CreateReport() {
            // Each call returns a separate report object with this component's Site copied onto
            // it, so callers do not share one instance.
            return new A4_DiscountRpt { Site = base.Site };
        }

        public virtual string GetCustomizedCacheKey(RequestContext request) {
            // Null means this component supplies no custom cache key.
            return null;
        }
    }
}
