/*
 * Wraps a Crystal Reports template that is compiled into the assembly as an embedded resource, so
 * the application can load it as a typed ReportClass. The class adds no behaviour of its own: it
 * names the resource to load and exposes typed shortcuts that reach into the loaded report's
 * section list and parameter-field list by fixed position. Callers create the object, either
 * directly or through CachedA4_OrderRpt.CreateReport, and let the base class load the template.
 * They then use the section and parameter properties to adjust layout or supply values before
 * printing or exporting. Every shortcut depends on the .rpt file keeping the same order of
 * sections and parameters.
 */
namespace PrintXP.DotMatrix.Templates.A4.Order
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    /// <summary>
    /// Loading, data binding, parameter handling and rendering all come from ReportClass. This
    /// subclass only supplies the resource names and the positional accessors, so a layout change
    /// is made in the .rpt template and these accessors have to be kept in step with it.
    /// </summary>
    public class A4_OrderRpt : ReportClass
    {
        /// <summary>
        /// The constructor is empty. Locating and loading the embedded template is left to the base
        /// class, which uses the resource-name properties below to find it.
        /// </summary>
        public A4_OrderRpt()
        {
        }

        /// <summary>
        /// Short file name of the template, returned as a constant. Renaming the .rpt without
        /// updating this string and FullResourceName would leave the base class unable to find the
        /// template.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "A4_OrderRpt.rpt";
            }
            // The setter is empty, so any assignment is silently discarded and the getter keeps
            // returning the constant. The same holds for the other overridden properties in both
            // classes here.
            set { }
        }

        /// <summary>
        /// Always true, and the empty setter discards any assignment. The flag is consumed by the
        /// ReportClass base rather than by code in this document.
        /// </summary>
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Fully qualified manifest name of the embedded template: the folder namespace
        /// PrintXP.DotMatrix.Templates.A4.Order followed by A4_OrderRpt.rpt. It must match the name
        /// under which the build embeds the file. Moving the .rpt to another folder or namespace
        /// changes that manifest name, and loading would then no longer find the resource.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "PrintXP.DotMatrix.Templates.A4.Order.A4_OrderRpt.rpt";
            }
            set { }
        }

        /// <summary>
        /// Both attributes hide the accessor from the designer's property grid and keep it out of
        /// designer-generated code. They apply to every section and parameter accessor below and do
        /// not change run-time behaviour.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2
        {
            get
            {
                // Sections are read by zero-based position in ReportDefinition.Sections, not by
                // name, so this returns whatever section sits first in the template. If sections
                // are added, removed or reordered in the .rpt, every accessor from here on may
                // return a different section. An index past the end of the collection fails when
                // the property is read.
                return ReportDefinition.Sections[0];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3
        {
            get
            {
                // The number in a property name does not give its position: PageHeaderSection3 is
                // index 1 while PageHeaderSection2 is index 2. Always take the index from the
                // getter, never from the name.
                return ReportDefinition.Sections[1];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2
        {
            get
            {
                // Each getter performs the lookup again on every read; nothing is cached in this
                // class.
                return ReportDefinition.Sections[2];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5
        {
            get
            {
                return ReportDefinition.Sections[3];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4
        {
            get
            {
                return ReportDefinition.Sections[4];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2
        {
            get
            {
                // Section2 through Section5 carry no area name. They are found the same way, with
                // Section2 at index 5 and Section5 at index 19, so only their position ties them
                // to a part of the layout.
                return ReportDefinition.Sections[5];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3
        {
            get
            {
                return ReportDefinition.Sections[6];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            get
            {
                return ReportDefinition.Sections[7];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2
        {
            get
            {
                // The report-footer accessors cover indices 8 to 18 in an order that does not
                // follow their numbers. For example, ReportFooterSection8 is index 12 and
                // ReportFooterSection10 is index 15.
                return ReportDefinition.Sections[8];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4
        {
            get
            {
                return ReportDefinition.Sections[9];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3
        {
            get
            {
                return ReportDefinition.Sections[10];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5
        {
            get
            {
                return ReportDefinition.Sections[11];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8
        {
            get
            {
                return ReportDefinition.Sections[12];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection1
        {
            get
            {
                return ReportDefinition.Sections[13];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6
        {
            get
            {
                return ReportDefinition.Sections[14];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10
        {
            get
            {
                return ReportDefinition.Sections[15];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11
        {
            get
            {
                return ReportDefinition.Sections[16];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9
        {
            get
            {
                return ReportDefinition.Sections[17];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7
        {
            get
            {
                // ReportFooterSection7 at index 18 is the last footer accessor; Section5 follows
                // at index 19.
                return ReportDefinition.Sections[18];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            get
            {
                // This is the highest section index used, so the template needs at least 20
                // sections for every section accessor to resolve. Indices 0 to 19 are each used
                // exactly once.
                return ReportDefinition.Sections[19];
            }
        }

        /// <summary>
        /// Parameter accessors follow the same pattern as the sections, returning entries of
        /// DataDefinition.ParameterFields by position. Indices 0 to 46 are each used exactly once,
        /// so the template needs at least 47 parameters for all of them to resolve.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CustomerCode
        {
            get
            {
                // Returns the parameter field object at index 0, not its value; values are set
                // through the ReportDocument parameter API. Because the lookup is positional, the
                // property name is never checked against the parameter's name inside the template.
                return DataDefinition.ParameterFields[0];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_VatNo
        {
            get
            {
                return DataDefinition.ParameterFields[1];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PriceDecimal
        {
            get
            {
                // Index 2. Reordering parameters in the .rpt silently shifts what each accessor
                // returns. For example, inserting one new parameter at index 0 would make this
                // property return the field formerly at index 1, which Parameter_VatNo used to
                // return, and no error would be raised.
                return DataDefinition.ParameterFields[2];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_FooterMessage
        {
            get
            {
                return DataDefinition.ParameterFields[3];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CheckNo
        {
            get
            {
                return DataDefinition.ParameterFields[4];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SaleDate
        {
            get
            {
                return DataDefinition.ParameterFields[5];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PrimaryHeader
        {
            get
            {
                return DataDefinition.ParameterFields[6];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SecondaryHeader
        {
            get
            {
                return DataDefinition.ParameterFields[7];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_LogoPath
        {
            get
            {
                return DataDefinition.ParameterFields[8];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PrintHeader
        {
            get
            {
                return DataDefinition.ParameterFields[9];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_tableName
        {
            get
            {
                return DataDefinition.ParameterFields[10];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_saleDateCol
        {
            get
            {
                return DataDefinition.ParameterFields[11];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_checkNoCol
        {
            get
            {
                return DataDefinition.ParameterFields[12];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_QRCode
        {
            get
            {
                return DataDefinition.ParameterFields[13];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CustomerNameTitle
        {
            get
            {
                // From index 14 to the end, the accessors form one contiguous run of title
                // parameters, following the header, layout and lookup parameters at indices 0 to
                // 13.
                return DataDefinition.ParameterFields[14];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CustomerNoTitle
        {
            get
            {
                return DataDefinition.ParameterFields[15];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_AddressTitle
        {
            get
            {
                return DataDefinition.ParameterFields[16];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_DateTitle
        {
            get
            {
                return DataDefinition.ParameterFields[17];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_InvoiceNoTitle
        {
            get
            {
                return DataDefinition.ParameterFields[18];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_NoTitle
        {
            get
            {
                return DataDefinition.ParameterFields[19];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_ItemDescTitle
        {
            get
            {
                return DataDefinition.ParameterFields[20];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_ItemSecDescTitle
        {
            get
            {
                return DataDefinition.ParameterFields[21];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_UOMTitle
        {
            get
            {
                return DataDefinition.ParameterFields[22];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_QtyTitle
        {
            get
            {
                return DataDefinition.ParameterFields[23];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_RateTitle
        {
            get
            {
                return DataDefinition.ParameterFields[24];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_AmountTitle
        {
            get
            {
                return DataDefinition.ParameterFields[25];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_discountTitle
        {
            get
            {
                return DataDefinition.ParameterFields[26];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_NoOfItemsTitle
        {
            get
            {
                return DataDefinition.ParameterFields[27];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SubTotalTitle
        {
            get
            {
                return DataDefinition.ParameterFields[28];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_TotalDiscountTitle
        {
            get
            {
                return DataDefinition.ParameterFields[29];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_ServiceChargeTitle
        {
            get
            {
                return DataDefinition.ParameterFields[30];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_GratuityTitle
        {
            get
            {
                return DataDefinition.ParameterFields[31];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_TotalAmtExcVatTitle
        {
            get
            {
                return DataDefinition.ParameterFields[32];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_TotalAmtIncVatTitle
        {
            get
            {
                return DataDefinition.ParameterFields[33];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SoldByTitle
        {
            get
            {
                return DataDefinition.ParameterFields[34];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_ReceivedByTitle
        {
            get
            {
                return DataDefinition.ParameterFields[35];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_TotalAmtTitle
        {
            get
            {
                // Index 36. Reads do not check the returned field's type or name. A template
                // change that swaps two parameters of the same type would go unnoticed until the
                // printed output is inspected.
                return DataDefinition.ParameterFields[36];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CustomerVatTitle
        {
            get
            {
                return DataDefinition.ParameterFields[37];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CustomerTitle
        {
            get
            {
                return DataDefinition.ParameterFields[38];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CityTitle
        {
            get
            {
                return DataDefinition.ParameterFields[39];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_StreetTitle
        {
            get
            {
                return DataDefinition.ParameterFields[40];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PhoneTitle
        {
            get
            {
                return DataDefinition.ParameterFields[41];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_ZipTitle
        {
            get
            {
                return DataDefinition.ParameterFields[42];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_StateTitle
        {
            get
            {
                return DataDefinition.ParameterFields[43];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_VatNoTitle
        {
            get
            {
                return DataDefinition.ParameterFields[44];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BalanceTitle
        {
            get
            {
                return DataDefinition.ParameterFields[45];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CustomerOrderTitle
        {
            get
            {
                // Highest parameter index, 46. A template with fewer than 47 parameter fields
                // makes this getter fail when it is read.
                return DataDefinition.ParameterFields[46];
            }
        }
    }
}
