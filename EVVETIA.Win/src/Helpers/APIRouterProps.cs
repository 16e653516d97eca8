namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Keys of the application properties (Application.Current.Properties) that screens hand to
    /// each other; UserSetting is the signed-in user's setting.
    /// </summary>
    public static class APIRouterProps
    {
        public const string UserSetting = "UserSetting";
        public const string HistoryRecordID = "HistoryRecordID";
        public const string SearchPatientID = "SearchPatientID";
        public const string IsCopy = "IsCopy";
        public const string DentitionType = "DentitionType";
        public const string IsDentalChartPdfConversion = "IsDentalChartPdfConversion";
        public const string IsDentalChartSettings = "IsDentalChartSettings";
        public const string IsMedicalHistoryViewOnly = "IsMedicalHistoryViewOnly";
    }
}
