namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Keys of the application properties (Application.Current.Properties) that the medical
    /// history hands to the screens it opens; each key is its own name, as in APIRouterProps.
    /// </summary>
    public static class StaticMessageResource
    {
        public const string HistoryRecordID = APIRouterProps.HistoryRecordID;
        public const string IsMedicalHistoryViewOnly = APIRouterProps.IsMedicalHistoryViewOnly;
        public const string IsMedicalHistoryOpen = "IsMedicalHistoryOpen";
        public const string IsClientPopup = "IsClientPopup";
        public const string IsDentalChartSaveInitiated = "IsDentalChartSaveInitiated";
    }
}
