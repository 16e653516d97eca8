// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): the kinds of line in the plain listing.
namespace Microsoft.Reporting.WinForms
{
    internal enum ListingLineKind
    {
        Title,
        Heading,
        SubHeading,
        Text,
        Image,
    }
}
