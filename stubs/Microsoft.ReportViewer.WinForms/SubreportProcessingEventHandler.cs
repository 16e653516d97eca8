// Stand-in for Microsoft.Reporting.WinForms.SubreportProcessingEventHandler (Report Viewer): asks the caller for the
// data of a subreport.
namespace Microsoft.Reporting.WinForms
{
    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);
}
