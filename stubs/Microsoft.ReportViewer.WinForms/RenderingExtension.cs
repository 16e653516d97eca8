// Stand-in for Microsoft.Reporting.WinForms.RenderingExtension (Report Viewer): one output format a report can be
// rendered to. Callers hide a format from the viewer's export menu by clearing its private m_isVisible flag through
// reflection, so the flag keeps that name; this plain viewer has no export menu to hide it from.
namespace Microsoft.Reporting.WinForms
{
    public sealed class RenderingExtension
    {
        private readonly string m_name;
        private bool m_isVisible;

        internal RenderingExtension(string name, bool isVisible)
        {
            this.m_name = name;
            this.m_isVisible = isVisible;
        }

        public string Name => this.m_name;
    }
}
