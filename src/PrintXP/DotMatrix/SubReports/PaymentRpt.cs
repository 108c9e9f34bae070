/*
 * Wraps the PaymentRpt.rpt subreport layout embedded under the SubReports namespace as a typed
 * Crystal Reports document, naming its seven sections by position. The resource properties tell
 * the ReportClass base which layout to load, and CachedPaymentRpt.CreateReport builds an instance
 * with its own Site.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PrintXP.DotMatrix.SubReports
{
	public class PaymentRpt : ReportClass
	{
		public PaymentRpt()
		{
		}

		/// <summary>
		/// Fixed file name; assignments are ignored.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "PaymentRpt.rpt";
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
				return "PrintXP.DotMatrix.SubReports.PaymentRpt.rpt";
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Accessors read ReportDefinition.Sections by fixed index, so reordering sections in the
		/// layout changes what each name returns.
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

		/// <summary>
		/// Two detail sections sit at indices 3 and 4, between Section3 and Section4.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection3
		{
			get { return ReportDefinition.Sections[3]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection4
		{
			get { return ReportDefinition.Sections[4]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			get { return ReportDefinition.Sections[5]; }
		}

		/// <summary>
		/// Highest index, 6: the layout must hold at least seven sections for every accessor to
		/// resolve.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get { return ReportDefinition.Sections[6]; }
		}

	}
}
