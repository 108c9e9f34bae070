/*
 * Report class for the item-lines layout. The layout is read from the embedded resource
 * PrintXP.DotMatrix.SubReports.ItemsRpt.rpt on first access to its sections or parameters, and not
 * again. Its properties expose that layout's sections and its first parameter by position.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PrintXP.DotMatrix.SubReports
{
	/// <summary>
	/// Item lines sub-report: five sections by position and the price-decimals parameter.
	/// </summary>
	public class ItemsRpt : ReportClass
	{
		public ItemsRpt()
		{
		}

		public override string ResourceName
		{
			get
			{
				return "ItemsRpt.rpt";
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
				return "PrintXP.DotMatrix.SubReports.ItemsRpt.rpt";
			}
			// Assignments are ignored, so this class only ever loads this one embedded layout.
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Sections are numbered by the order of the section lines in the layout; a layout with
		/// fewer than five throws on the missing ones.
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

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PriceDecimal
		{
			// The first parameter line in the layout, whatever its name.
			get { return DataDefinition.ParameterFields[0]; }
		}
	}
}
