namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Screen names under which the screens' permissions are kept
    /// (ScreenRolePermissionModel.ScreenName).
    /// </summary>
    public static class PermissionNames
    {
        public const string _ListDentalSummaryChart = "_ListDentalSummaryChart";
    }
}
