namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
    }
}
