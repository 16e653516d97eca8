// Stand-in for Microsoft.Reporting.WinForms.SubreportProcessingEventArgs (Report Viewer): names the subreport being
// processed (ReportPath) and takes the data sources the handler adds for it.
using System;

namespace Microsoft.Reporting.WinForms
{
    public sealed class SubreportProcessingEventArgs : EventArgs
    {
        internal SubreportProcessingEventArgs(string reportPath)
        {
            this.ReportPath = reportPath;
        }

        public string ReportPath { get; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();
    }
}
