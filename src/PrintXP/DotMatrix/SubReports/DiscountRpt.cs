/*
 * Wraps the DiscountRpt.rpt subreport layout embedded under the SubReports namespace as a typed
 * Crystal Reports document, naming its six sections and its first parameter. The resource
 * properties tell the ReportClass base which embedded layout to load, and
 * CachedDiscountRpt.CreateReport builds an instance carrying its own Site.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PrintXP.DotMatrix.SubReports
{
	public class DiscountRpt : ReportClass
	{
		public DiscountRpt()
		{
		}

		/// <summary>
		/// Fixed file name; assignments are ignored.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "DiscountRpt.rpt";
			}
			set
			{
				// do nothing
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
				// do nothing
			}
		}

		/// <summary>
		/// Keep in step with the namespace and ResourceName; the setter discards assignments.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return "PrintXP.DotMatrix.SubReports.DiscountRpt.rpt";
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Accessors index ReportDefinition.Sections by position 0 to 5, so they follow the
		/// layout's section order; DetailSection2 at index 3 sits between Section3 and Section4.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1
		{
			get { return ReportDefinition.Sections[0]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2
		{
			get { return ReportDefinition.Sections[1]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3
		{
			get { return ReportDefinition.Sections[2]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection2
		{
			get { return ReportDefinition.Sections[3]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			get { return ReportDefinition.Sections[4]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get { return ReportDefinition.Sections[5]; }
		}

        /// <summary>
        /// First entry of DataDefinition.ParameterFields, the same index DefaultRpt reads for its
        /// DiscountRptrpt_PriceDecimal parameter; inserting a parameter before it in the layout
        /// shifts this.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PriceDecimal
        {
            get { return DataDefinition.ParameterFields[0]; }
        }
	}
}
