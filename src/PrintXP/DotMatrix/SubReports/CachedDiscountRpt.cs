using System;
using System.ComponentModel;
using System.Drawing;

namespace PrintXP.DotMatrix.SubReports
{
	/// <summary>
	/// Implements ICachedReport so that Crystal Reports knows that this report can be cached.
	/// </summary>
	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedDiscountRpt : Component, CrystalDecisions.ReportSource.ICachedReport
	{
		/// <summary>
		/// Empty constructor keeps the type creatable by the designer and the viewer.
		/// </summary>
		public CachedDiscountRpt()
		{
		}

		/// <summary>
		/// Indicate whether report has ability to cache pages.
		/// </summary>
		/// <value>Always true.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
            // Setters are empty: assigning any of these properties has no effect, so the getter
            // values are fixed.
            set { }
            get { return true; }
		}
		/// <summary>
		/// Indicates whether the Crystal Reports Viewer should try to share
		/// connection and login info, in order to limit logins to the database.
		/// </summary>
		/// <value>Always false.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
            set { }
		    get { return false; }
		}
		/// <summary>
		/// Indicates the length of time for which a cached copy of the report can be used.
		/// </summary>
		/// <value>A System.TimeSpan indicating the time for which the cached copy can be used.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
            set { }
            get { return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT; }
		}

		/// <summary>
		///	Create the ReportDocument to be cached.
		/// </summary>
		/// <returns>A ReportDocument object</returns>
		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			// The report is created fresh on each call and takes this component's Site, so a
			// designer-hosted companion hands its container on to the report.
			return new DiscountRpt { Site = Site };
		}

		/// <summary>
		/// Returning null leaves the cache key to the viewer's default, so no per-request value
		/// splits the cache.
		/// </summary>
		public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
		{
			return null;
		}
	}
}
