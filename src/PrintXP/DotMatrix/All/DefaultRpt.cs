/*
 * Wraps the DefaultRpt.rpt layout embedded in the assembly as a strongly typed Crystal Reports
 * document, so callers reach its sections and its first parameter by name instead of by index. The
 * ReportClass base finds the layout through the resource-name properties overridden below, and
 * every accessor then reads from the loaded ReportDefinition or DataDefinition.
 * CachedDefaultRpt.CreateReport builds one of these per cached report and hands it its own Site.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PrintXP.DotMatrix.All
{
	/// <summary>
	/// One-page layout, embedded under the resource path of its namespace, PrintXP.DotMatrix.All.
	/// </summary>
	public class DefaultRpt : ReportClass
	{
		/// <summary>
		/// Does no setup of its own; everything the base class needs comes from the fixed property
		/// overrides below.
		/// </summary>
		public DefaultRpt()
		{
		}

		/// <summary>
		/// Short file name of the embedded layout; the setter discards assignments, so the report
		/// cannot be redirected to another file at run time.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "DefaultRpt.rpt";
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Fixed at true; like the two resource-name properties, assignments are silently dropped.
		/// </summary>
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
		/// Namespace plus file name; keep this string in step with the namespace and ResourceName
		/// if either the .rpt file or the namespace is renamed.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return "PrintXP.DotMatrix.All.DefaultRpt.rpt";
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Each Section accessor returns the section at a fixed position in
		/// ReportDefinition.Sections, so it is bound to the section order of the .rpt layout, not
		/// to its name: adding, removing or reordering sections in the designer shifts what every
		/// later property returns. The numbers in the names do not follow the index
		/// (PageHeaderSection3 is index 1, PageHeaderSection2 is index 2), so go by the index
		/// shown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection2
		{
			get { return ReportDefinition.Sections[0]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection3
		{
			get { return ReportDefinition.Sections[1]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection2
		{
			get { return ReportDefinition.Sections[2]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection5
		{
			get { return ReportDefinition.Sections[3]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection4
		{
			get { return ReportDefinition.Sections[4]; }
		}

		/// <summary>
		/// Indices 5 to 7 carry generic SectionN names that sit between the header accessors and
		/// the footer accessors.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2
		{
			get { return ReportDefinition.Sections[5]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3
		{
			get { return ReportDefinition.Sections[6]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			get { return ReportDefinition.Sections[7]; }
		}

		/// <summary>
		/// Indices 8 to 22 are footer accessors whose name numbers jump (2, 4, 3, 5, 8, 1, 6, 9,
		/// 11, …); their order in the layout is what the index records.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection2
		{
			get { return ReportDefinition.Sections[8]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection4
		{
			get { return ReportDefinition.Sections[9]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection3
		{
			get { return ReportDefinition.Sections[10]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection5
		{
			get { return ReportDefinition.Sections[11]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection8
		{
			get { return ReportDefinition.Sections[12]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1
		{
			get { return ReportDefinition.Sections[13]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection6
		{
			get { return ReportDefinition.Sections[14]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection9
		{
			get { return ReportDefinition.Sections[15]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection11
		{
			get { return ReportDefinition.Sections[16]; }
		}

		/// <summary>
		/// Index 17 sits between ReportFooterSection11 at 16 and ReportFooterSection14 at 18.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section addressSection
		{
			get { return ReportDefinition.Sections[17]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection14
		{
			get { return ReportDefinition.Sections[18]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection15
		{
			get { return ReportDefinition.Sections[19]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection16
		{
			get { return ReportDefinition.Sections[20]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection7
		{
			get { return ReportDefinition.Sections[21]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection10
		{
			get { return ReportDefinition.Sections[22]; }
		}

		/// <summary>
		/// Highest index, 23: the layout must hold at least 24 sections for every accessor here to
		/// resolve.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get { return ReportDefinition.Sections[23]; }
		}

        /// <summary>
        /// Returns the first entry of DataDefinition.ParameterFields. Its name carries a
        /// DiscountRptrpt prefix, and DiscountRpt exposes Parameter_PriceDecimal at the same index
        /// 0; the entry is bound to parameter order, so a parameter placed ahead of it in the
        /// layout changes what this returns.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_DiscountRptrpt_PriceDecimal
        {
            get { return DataDefinition.ParameterFields[0]; }
        }

	}
}
