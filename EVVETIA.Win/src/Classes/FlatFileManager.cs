/*
 * Both lookups ignore the tab index they are given and return an empty string as the chart file
 * path.
 */
namespace EVVETIA.Win.Classes
{
    public static class FlatFileManager
    {
        public static string GetDentalChartFilePath(int tabindex)
        {
            return string.Empty;
        }

        public static string GetBoneSoftTisueChartFilePath(int tabindex)
        {
            return string.Empty;
        }
    }
}
