/*
 * Report class for the A5 order layout: the embedded resource
 * PrintXP.DotMatrix.Templates.CM10X20.Order.A5_OrderRpt.rpt is read on first access to its
 * sections, and Section1 to Section5 return them by position.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PrintXP.DotMatrix.Templates.CM10X20.Order
{
	/// <summary>
	/// Order layout on A5 (CM10X20) paper: five sections by position.
	/// </summary>
	public class A5_OrderRpt : ReportClass
	{
		public A5_OrderRpt()
		{
		}

		public override string ResourceName
		{
			get
			{
				return "A5_OrderRpt.rpt";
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

		public override string FullResourceName
		{
			get
			{
				return "PrintXP.DotMatrix.Templates.CM10X20.Order.A5_OrderRpt.rpt";
			}
			// Ignored, so the layout read is fixed by the getter's string; renaming or moving the
			// resource means changing that string.
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Section1 is the first section line of the layout and Section5 the fifth; with fewer
		/// lines, the later ones throw.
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

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get { return ReportDefinition.Sections[4]; }
		}
	}
}
