/*
 * Wraps the embedded layout A5_ReceiptTaxesRpt.rpt in a typed Crystal Reports class and adds a
 * cacheable factory for it. The report class returns fixed resource names and exposes six sections
 * and three parameters by position in ReportDefinition.Sections and
 * DataDefinition.ParameterFields. CachedA5_ReceiptTaxesRpt implements ICachedReport with constant
 * settings, and each CreateReport call returns a new report that carries the component's Site.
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
    /// Keeps no state of its own; it adds constant resource settings and positional lookups on top
    /// of ReportClass.
    /// </summary>
    public class A5_ReceiptTaxesRpt : ReportClass
    {
        
        public A5_ReceiptTaxesRpt()
        {
        }
        
        /// <summary>
        /// Returns a fixed literal; the empty setter discards assignments.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "A5_ReceiptTaxesRpt.rpt";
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
        
        /// <summary>
        /// This namespace plus the .rpt file name. Nothing derives it, so it must be edited by hand
        /// if either one changes.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "PrintXP.DotMatrix.Templates.CM10X20.Receipt.A5_ReceiptTaxesRpt.rpt";
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Sections are read by position, 0 through 5, so reordering sections in the layout changes
        /// what each property returns.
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
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return ReportDefinition.Sections[2];
            }
        }
        
        /// <summary>
        /// The only detail section is at index 3, between Section3 at index 2 and Section4 at index
        /// 4.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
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
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return ReportDefinition.Sections[5];
            }
        }
        
        /// <summary>
        /// Parameters are also read by position. PriceDecimal comes first here at index 0, unlike
        /// A5_ItemsRpt at 2 and A5_ReceiptRpt at 5.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PriceDecimal
        {
            get
            {
                return DataDefinition.ParameterFields[0];
            }
        }
        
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
    }
    
    /// <summary>
    /// Hands out A5_ReceiptTaxesRpt instances through ICachedReport and keeps no fields of its own.
    /// </summary>
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA5_ReceiptTaxesRpt : Component, ICachedReport
    {
        
        public CachedA5_ReceiptTaxesRpt()
        {
        }
        
        /// <summary>
        /// Always true; assignments are ignored.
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
        /// Always false; assignments are ignored.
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
        /// Uses the shared CachedReportConstants.DEFAULT_TIMEOUT.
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
        /// Creates a new report on each call and copies this component's Site onto it, which is
        /// null when the component is unsited.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            A5_ReceiptTaxesRpt rpt = new A5_ReceiptTaxesRpt();
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// Always returns null, so no custom cache key is supplied for any request.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            string key = null;
            return key;
        }
    }
}
