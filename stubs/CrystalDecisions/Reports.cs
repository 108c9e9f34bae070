// Stand-in for the report engine's assemblies (CrystalDecisions.CrystalReports.Engine, .Shared and
// .ReportSource), which the registry does not serve: only the types and members that the report
// classes call. A report's layout is the embedded resource named by its FullResourceName, a plain
// text file with one "section <name>" or "parameter <name>" line per item, in order.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public interface IParameterField
    {
        string Name { get; }
    }

    public class ExportOptions
    {
    }

    public class RequestContext
    {
    }
}

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        CrystalReports.Engine.ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(1);
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class Section
    {
        public Section(string name) { Name = name; }
        public string Name { get; }
    }

    public class ParameterFieldDefinition : IParameterField
    {
        public ParameterFieldDefinition(string name) { Name = name; }
        public string Name { get; }
    }

    public class ReportDefinition
    {
        public List<Section> Sections { get; } = new List<Section>();
    }

    public class DataDefinition
    {
        public List<IParameterField> ParameterFields { get; } = new List<IParameterField>();
    }

    public class ReportDocument : Component
    {
        private ReportDefinition reportDefinition;
        private DataDefinition dataDefinition;

        public virtual string FullResourceName { get; set; }

        public ReportDefinition ReportDefinition
        {
            get { Load(); return reportDefinition; }
        }

        public DataDefinition DataDefinition
        {
            get { Load(); return dataDefinition; }
        }

        /// <summary>
        /// Reads the layout embedded in the report class's assembly once, on first use.
        /// </summary>
        private void Load()
        {
            if (reportDefinition != null)
                return;
            var sections = new ReportDefinition();
            var parameters = new DataDefinition();
            Stream stream = GetType().Assembly.GetManifestResourceStream(FullResourceName);
            if (stream == null)
                throw new FileNotFoundException("Report layout not embedded: " + FullResourceName);
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] item = line.Trim().Split(new[] { ' ' }, 2);
                    if (item[0] == "section")
                        sections.Sections.Add(new Section(item[1]));
                    else if (item[0] == "parameter")
                        parameters.ParameterFields.Add(new ParameterFieldDefinition(item[1]));
                }
            }
            reportDefinition = sections;
            dataDefinition = parameters;
        }
    }

    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }
        public virtual bool NewGenerator { get; set; }
    }
}
