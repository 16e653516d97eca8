// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): everything a report was given, as the
// plain renderer lists it - parameters, data sources, subreports' data, and the warnings met on the way.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    internal sealed class ReportListing
    {
        public string Title { get; set; }

        public string ReportPath { get; set; }

        public bool EnableExternalImages { get; set; }

        public ReportDefinition Definition { get; set; }

        public List<ReportParameter> Parameters { get; } = new List<ReportParameter>();

        public List<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();

        public List<SubreportListing> Subreports { get; } = new List<SubreportListing>();

        public List<Warning> Warnings { get; } = new List<Warning>();
    }
}
