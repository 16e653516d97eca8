namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Keys of the table of values a chart hands to its report.
    /// </summary>
    public static class ReportDataKeys
    {
        public const string SourceDentalChart = "SourceDentalChart";
        public const string ChartID = "ChartID";
        public const string PracticeID = "PracticeID";
        public const string PracticeLogoFilePath = "PracticeLogoFilePath";
    }
}
