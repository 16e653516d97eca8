// Stand-in for the page orientation enumeration of the Report Viewer (Microsoft.Reporting.WinForms.PageOrientation).
namespace Microsoft.Reporting.WinForms
{
    public enum PageOrientation
    {
        Portrait,
        Landscape,
    }
}
