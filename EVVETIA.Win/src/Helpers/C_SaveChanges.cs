namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Keys of the application properties that track unsaved changes on a screen.
    /// </summary>
    public static class C_SaveChanges
    {
        /// <summary>
        /// True while the open screen holds changes that are not saved yet.
        /// </summary>
        public const string IsSaveChanged = "IsSaveChanged";
    }
}
