/*
 * Defines a typed Crystal Reports wrapper for a receipt item list whose layout is an embedded .rpt
 * resource with three nested groups, plus a cacheable component that creates it on demand.
 * A4_ReceiptItemsRpt maps twelve sections and three parameters (PriceDecimal, Hdate and Hno) to
 * properties by position in the report definition. The group sections come in mirrored order:
 * headers 1, 2 and 3 sit at indexes 2 to 4, and footers 3, 2 and 1 at indexes 7 to 9, so group 1
 * encloses the others. CachedA4_ReceiptItemsRpt returns a new instance for each CreateReport call,
 * with its Site copied.
 */
namespace PrintXP.DotMatrix.Templates.A4.Receipt {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

    public class A4_ReceiptItemsRpt : ReportClass {
        public A4_ReceiptItemsRpt() {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section Section1 {
            get {
                return base.ReportDefinition.Sections[0];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return base.ReportDefinition.Sections[1];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection1 {
            get {
                // Index 2 is used because the first group header follows the two leading sections
                // at 0 and 1.
                return base.ReportDefinition.Sections[2];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection2 {
            get {
                return base.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection3 {
            get {
                return base.ReportDefinition.Sections[4];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                // Section3 at index 5 and DetailSection2 at index 6 both fall between group header
                // 3 and group footer 3, inside the innermost group.
                return base.ReportDefinition.Sections[5];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2 {
            get {
                return base.ReportDefinition.Sections[6];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section GroupFooterSection3 {
            get {
                // The footers run in reverse of the headers, so the innermost group's footer comes
                // first at index 7.
                return base.ReportDefinition.Sections[7];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section GroupFooterSection2 {
            get {
                return base.ReportDefinition.Sections[8];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section GroupFooterSection1 {
            get {
                // After GroupFooterSection1 at index 9, Section4 and Section5 take 10 and 11, the
                // last two sections; adding or removing a group in the layout shifts these indexes
                // as well.
                return base.ReportDefinition.Sections[9];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section Section4 {
            get {
                return base.ReportDefinition.Sections[10];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section Section5 {
            get {
                return base.ReportDefinition.Sections[11];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter_PriceDecimal {
            get {
                // The parameter order matches A4_DiscountRpt (PriceDecimal 0, Hdate 1, Hno 2), so
                // index-based parameter code written for one report lines up with the other.
                return base.DataDefinition.ParameterFields[0];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
                // This must match the namespace-qualified name of the embedded .rpt, because the
                // base class loads the layout through it.
                return "PrintXP.DotMatrix.Templates.A4.Receipt.A4_ReceiptItemsRpt.rpt";
            }
            set {
            }
        }

        public override string ResourceName {
            get {
                return "A4_ReceiptItemsRpt.rpt";
            }
            set {
            }
        }
    }

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA4_ReceiptItemsRpt : Component, ICachedReport {
        public CachedA4_ReceiptItemsRpt() {
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
            // A new report is built on every call, and Site is copied so it joins this component's
            // container.
            return new A4_ReceiptItemsRpt { Site = base.Site };
        }

        public virtual string GetCustomizedCacheKey(RequestContext request) {
            // Returns null, so the cache receives no custom key from this component.
            return null;
        }
    }
}
