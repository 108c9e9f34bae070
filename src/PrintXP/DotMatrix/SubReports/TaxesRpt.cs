/*
 * Wraps the TaxesRpt.rpt subreport layout embedded under the SubReports namespace as a typed
 * Crystal Reports document, naming five sections by position. CachedTaxesRpt.CreateReport builds
 * an instance carrying its own Site.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PrintXP.DotMatrix.SubReports
{
	public class TaxesRpt : ReportClass
	{
		public TaxesRpt()
		{
		}

		public override string ResourceName
		{
			get
			{
				return "TaxesRpt.rpt";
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
				return "PrintXP.DotMatrix.SubReports.TaxesRpt.rpt"; 
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Here the name numbers run one above the index (Section1 is index 0), and each accessor
		/// follows the layout's section order.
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
		public Section Section4
		{
			get { return ReportDefinition.Sections[3]; }
		}

		/// <summary>
		/// Highest index, 4: the layout needs at least five sections.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get { return ReportDefinition.Sections[4]; }
		}
 	}
}
