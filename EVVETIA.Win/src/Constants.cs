namespace EVVETIA.Win
{
    /// <summary>
    /// Constants of the program that its code reads as Constants.Name (partial: each area may keep
    /// its own in a piece of its own).
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Screen names under which the screens' permissions are kept
        /// (ScreenRolePermissionModel.ScreenName).
        /// </summary>
        public static class ScreenModuleAuthorization
        {
            /// <summary>
            /// The referring vet list; the name is spelt with three r's, as the permissions hold it.
            /// </summary>
            public const string _ListReferrringVet = "_ListReferrringVet";
        }
    }
}
