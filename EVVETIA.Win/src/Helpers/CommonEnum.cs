namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Enumerations shared by the screens.
    /// </summary>
    public static class CommonEnum
    {
        /// <summary>
        /// The tab of the medical history a record-access entry (RecordModified_UserDetailModel.ScreenID)
        /// is logged under; a chart is logged under the value of its chart type.
        /// </summary>
        public enum RecordModifiedTabId
        {
            Chart = (int)EVVETIA.Objects.Constants.ChartType.DentalChart
        }
    }
}
