/*
 * Wraps the embedded Crystal Reports layout A5_ItemsRpt.rpt in a typed report class and adds a
 * factory component that hands it out for caching. A5_ItemsRpt inherits ReportClass and returns
 * fixed resource names. It also exposes the layout's twelve sections and five parameter fields as
 * read-only properties, looked up by position in ReportDefinition.Sections and
 * DataDefinition.ParameterFields. CachedA5_ItemsRpt implements ICachedReport with fixed settings,
 * and each CreateReport call returns a new A5_ItemsRpt.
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
    /// Adds no fields or logic of its own, so loading, data binding and printing all go through the
    /// inherited ReportClass members.
    /// </summary>
    public class A5_ItemsRpt : ReportClass
    {
        
        public A5_ItemsRpt()
        {
        }
        
        /// <summary>
        /// The getter always returns this literal and the setter throws the value away, so
        /// assigning ResourceName changes nothing.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "A5_ItemsRpt.rpt";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Fixed to true; the empty setter means a caller cannot turn it off.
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
        /// Manifest name of the embedded .rpt, made of this namespace plus the file name. Nothing
        /// computes it, so moving the class to another namespace or renaming the layout file means
        /// editing this literal by hand.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "PrintXP.DotMatrix.Templates.CM10X20.Receipt.A5_ItemsRpt.rpt";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Section accessors index ReportDefinition.Sections by position, 0 through 11, not by
        /// name. If the layout gains, loses or reorders sections, every property after the change
        /// returns a different section than its name says.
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
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1
        {
            get
            {
                return ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection2
        {
            get
            {
                return ReportDefinition.Sections[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection3
        {
            get
            {
                return ReportDefinition.Sections[4];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return ReportDefinition.Sections[5];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
        {
            get
            {
                return ReportDefinition.Sections[6];
            }
        }
        
        /// <summary>
        /// The group footers come in reverse header order: header 1, 2, 3 sit at indexes 2, 3, 4,
        /// and footer 3, 2, 1 sit at indexes 7, 8, 9.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection3
        {
            get
            {
                return ReportDefinition.Sections[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection2
        {
            get
            {
                return ReportDefinition.Sections[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1
        {
            get
            {
                return ReportDefinition.Sections[9];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return ReportDefinition.Sections[10];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return ReportDefinition.Sections[11];
            }
        }
        
        /// <summary>
        /// Parameter accessors index DataDefinition.ParameterFields by position, 0 through 4. Hdate
        /// is index 0 here but index 1 in A5_ReceiptRpt and A5_ReceiptTaxesRpt, so an index cannot
        /// be copied from one report to another.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Hdate
        {
            get
            {
                return DataDefinition.ParameterFields[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Hno
        {
            get
            {
                return DataDefinition.ParameterFields[1];
            }
        }
        
        /// <summary>
        /// PriceDecimal is index 2 here, index 5 in A5_ReceiptRpt and index 0 in
        /// A5_ReceiptTaxesRpt.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PriceDecimal
        {
            get
            {
                return DataDefinition.ParameterFields[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PriceToMinus
        {
            get
            {
                return DataDefinition.ParameterFields[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_SNO
        {
            get
            {
                return DataDefinition.ParameterFields[4];
            }
        }
    }
    
    /// <summary>
    /// Lets caching code get A5_ItemsRpt instances through ICachedReport; it keeps no fields of its
    /// own.
    /// </summary>
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA5_ItemsRpt : Component, ICachedReport
    {
        
        public CachedA5_ItemsRpt()
        {
        }
        
        /// <summary>
        /// Always true, and assignments are ignored, so this report is always offered for caching.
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
        /// Always false, and an assigned value is discarded.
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
        /// Uses the shared CachedReportConstants.DEFAULT_TIMEOUT, not a value specific to this
        /// report.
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
        /// Builds a new report on every call instead of reusing one.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            A5_ItemsRpt rpt = new A5_ItemsRpt();
            // Gives the report this component's Site so both share one container; Site is null
            // when the component is not sited.
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// The local is never assigned, so every call returns null whatever the request holds, and
        /// no custom cache key is supplied.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            string key = null;
            return key;
        }
    }
}
