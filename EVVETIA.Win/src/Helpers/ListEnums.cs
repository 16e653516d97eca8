namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Lists whose names double as the screen names their permissions are kept under
    /// (ScreenRolePermissionModel.ScreenName).
    /// </summary>
    public static class ListEnums
    {
        public enum ListType
        {
            _ListDentalChart
        }
    }
}
