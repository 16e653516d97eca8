namespace EVVETIA.Objects.Constants.User
{
    /// <summary>
    /// The roles that may subscribe the practice to EVVETIA (sign-in's subscription popups): the
    /// practice director (the practice's application administrator) and the practice manager.
    /// Values are the role bits of UserRole.
    /// </summary>
    public enum Role
    {
        AppAdmin = UserRole.PracAdmin,
        PracticeManager = UserRole.PracticeManager,
        /// <summary>
        /// The practice's manager under the name the sign-in checks also read.
        /// </summary>
        StoreManager = UserRole.PracticeManager
    }
}
