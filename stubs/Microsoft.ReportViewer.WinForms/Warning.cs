// Stand-in for Microsoft.Reporting.WinForms.Warning (Report Viewer): a problem that rendering met and went past.
namespace Microsoft.Reporting.WinForms
{
    public sealed class Warning
    {
        internal Warning(string message)
        {
            this.Message = message;
        }

        public string Message { get; }

        public override string ToString()
        {
            return this.Message;
        }
    }
}
