/*
 * Wraps the embedded layout A5_ReceiptRpt.rpt in a typed Crystal Reports class and adds a matching
 * cacheable factory component. A5_ReceiptRpt inherits ReportClass and returns fixed resource
 * names. Its fifteen section properties and twelve parameter properties each read one fixed
 * position in ReportDefinition.Sections or DataDefinition.ParameterFields. A caller that fills in
 * parameters through these properties depends on those positions matching the .rpt file.
 * CachedA5_ReceiptRpt implements ICachedReport with constant settings, and each CreateReport call
 * builds a new A5_ReceiptRpt that takes on the component's Site.
 */
namespace PrintXP.DotMatrix.Templates.CM10X20.Receipt
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    
    
    /// <summary>
    /// The receipt report class holds no state of its own; everything besides the constant resource
    /// settings and the positional lookups comes from ReportClass.
    /// </summary>
    public class A5_ReceiptRpt : ReportClass
    {
        
        public A5_ReceiptRpt()
        {
        }
        
        /// <summary>
        /// The getter returns a fixed literal and the setter is empty, so any value assigned is
        /// lost.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "A5_ReceiptRpt.rpt";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Always true; the empty setter means an assignment cannot change it.
        /// </summary>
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
        
        /// <summary>
        /// This namespace followed by the .rpt file name. The string is not built from the type, so
        /// a namespace move or file rename must be copied into it by hand.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "PrintXP.DotMatrix.Templates.CM10X20.Receipt.A5_ReceiptRpt.rpt";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Each section property reads ReportDefinition.Sections at a hard-coded position, 0
        /// through 14. The property names play no part in the lookup, so adding, removing or
        /// reordering sections in the layout makes the later properties point at other sections.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                return ReportDefinition.Sections[0];
            }
        }
        
        /// <summary>
        /// A second report header at index 1, directly after Section1 at index 0.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection2
        {
            get
            {
                return ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return ReportDefinition.Sections[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// The report footer numbers do not follow position. From index 5 on they run 8, 2, 7, 5,
        /// 10, 1, 6, 3 and then 4QR at index 13, so only the index decides which section a property
        /// returns.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection8
        {
            get
            {
                return ReportDefinition.Sections[5];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2
        {
            get
            {
                return ReportDefinition.Sections[6];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection7
        {
            get
            {
                return ReportDefinition.Sections[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection5
        {
            get
            {
                return ReportDefinition.Sections[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection10
        {
            get
            {
                return ReportDefinition.Sections[9];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
            get
            {
                return ReportDefinition.Sections[10];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6
        {
            get
            {
                return ReportDefinition.Sections[11];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection3
        {
            get
            {
                return ReportDefinition.Sections[12];
            }
        }
        
        /// <summary>
        /// ReportFooterSection4QR at index 13 is the last footer section; only Section5, at index
        /// 14, comes after it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4QR
        {
            get
            {
                return ReportDefinition.Sections[13];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return ReportDefinition.Sections[14];
            }
        }
        
        /// <summary>
        /// Parameter properties read DataDefinition.ParameterFields at fixed positions, 0 through
        /// 11. The three tax names are not next to each other: Tax1Name is index 0, while Tax2Name
        /// and Tax3Name are indexes 7 and 8.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Tax1Name
        {
            get
            {
                return DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// Hdate is index 1 here but index 0 in A5_ItemsRpt, so positions must be checked per
        /// report.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Hdate
        {
            get
            {
                return DataDefinition.ParameterFields[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Hno
        {
            get
            {
                return DataDefinition.ParameterFields[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_CustomerCode
        {
            get
            {
                return DataDefinition.ParameterFields[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_VatNo
        {
            get
            {
                return DataDefinition.ParameterFields[4];
            }
        }
        
        /// <summary>
        /// PriceDecimal is index 5 here, while A5_ItemsRpt uses 2 and A5_ReceiptTaxesRpt uses 0.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PriceDecimal
        {
            get
            {
                return DataDefinition.ParameterFields[5];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_FooterMessage
        {
            get
            {
                return DataDefinition.ParameterFields[6];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Tax2Name
        {
            get
            {
                return DataDefinition.ParameterFields[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Tax3Name
        {
            get
            {
                return DataDefinition.ParameterFields[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PriceToMinus
        {
            get
            {
                return DataDefinition.ParameterFields[9];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_SNO
        {
            get
            {
                return DataDefinition.ParameterFields[10];
            }
        }
        
        /// <summary>
        /// QRCode is the last parameter, at index 11.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_QRCode
        {
            get
            {
                return DataDefinition.ParameterFields[11];
            }
        }
    }
    
    /// <summary>
    /// A factory component that exposes A5_ReceiptRpt through ICachedReport; it stores nothing
    /// itself.
    /// </summary>
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA5_ReceiptRpt : Component, ICachedReport
    {
        
        public CachedA5_ReceiptRpt()
        {
        }
        
        /// <summary>
        /// Always true; the empty setter ignores assignments, so caching cannot be switched off per
        /// instance.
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
            }
        }
        
        /// <summary>
        /// Always false, and an assigned value has no effect.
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
            }
        }
        
        /// <summary>
        /// Returns the shared CachedReportConstants.DEFAULT_TIMEOUT, the same value the other
        /// cached reports in this namespace use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut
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
        /// A new A5_ReceiptRpt is built on each call, so two callers never share one report object.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            A5_ReceiptRpt rpt = new A5_ReceiptRpt();
            // Copies this component's Site onto the report; if the component has not been sited,
            // that value is null.
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// The local stays null, so every request gets a null key and no custom cache key is
        /// provided.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            string key = null;
            return key;
        }
    }
}
