// Stand-in for Microsoft.Reporting.WinForms.ZoomMode (Report Viewer): how the viewer scales the page.
namespace Microsoft.Reporting.WinForms
{
    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent,
    }
}
