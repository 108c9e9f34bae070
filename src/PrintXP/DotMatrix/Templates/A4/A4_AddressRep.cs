/*
 * Wraps an address report layout, embedded in the assembly as an .rpt resource, in a strongly
 * typed Crystal Reports class, and pairs it with a cacheable component that builds new instances
 * of it. A4_AddressRep reaches its five sections and its two parameter fields, hdate and hno, by
 * position in the report's definition, so each property points at the right item only while the
 * .rpt keeps that order. CachedA4_AddressRep implements ICachedReport with fixed settings, because
 * its setters ignore whatever is assigned. Each CreateReport call returns a new A4_AddressRep that
 * carries the component's own Site.
 */
namespace PrintXP.DotMatrix.Templates.A4 {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

    public class A4_AddressRep : ReportClass {
        public A4_AddressRep() {
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 {
            // The section is read from ReportDefinition on every get, and no reference is kept
            // here; index 0 is simply the first section in the layout's order.
            get {
                return base.ReportDefinition.Sections[0];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return base.ReportDefinition.Sections[1];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                return base.ReportDefinition.Sections[2];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section Section4 {
            get {
                return base.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            get {
                return base.ReportDefinition.Sections[4];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter_hdate {
            get {
                // hdate sits at index 0 and hno at index 1, so reordering the parameters in the
                // .rpt swaps what these two properties return.
                return base.DataDefinition.ParameterFields[0];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_hno {
            get {
                return base.DataDefinition.ParameterFields[1];
            }
        }

        /// <summary>
        /// Always returns true, and the empty setter discards any assignment.
        /// </summary>
        public override bool NewGenerator {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// The base class uses this manifest resource name to find the layout, so it has to match
        /// the namespace and file name under which the .rpt is embedded.
        /// </summary>
        public override string FullResourceName {
            get {
                return "PrintXP.DotMatrix.Templates.A4.A4_AddressRep.rpt";
            }
            set {
            }
        }

        public override string ResourceName {
            get {
                // This is the bare file name of the same .rpt that FullResourceName qualifies with
                // the namespace.
                return "A4_AddressRep.rpt";
            }
            set {
            }
        }
    }

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedA4_AddressRep : Component, ICachedReport {
        public CachedA4_AddressRep() {
        }

        /// <summary>
        /// Fixed at true; assigning false has no effect because the setter is empty.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            // Fixed at false, and the empty setter ignores any other value.
            get {
                return false;
            }
            set {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut {
            get {
                // Uses the library's shared default timeout rather than a per-report value, and
                // cannot be changed through the setter.
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }

        public virtual ReportDocument CreateReport() {
            // Copying Site puts the new report in the same component container as this cache
            // component, and the object initializer sets it right after construction.
            return new A4_AddressRep { Site = base.Site };
        }

        public virtual string GetCustomizedCacheKey(RequestContext request) {
            // Returns null, so no custom cache key is supplied for this report.
            return null;
        }
    }
}
