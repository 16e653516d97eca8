namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Enumerations of the program itself.
    /// </summary>
    public static class AppEnums
    {
        /// <summary>
        /// Role bit values (as in the user's RoleBitValue) whose users see only their own records:
        /// the default (practice) vet, the referring vet and the client.
        /// </summary>
        public enum RoleCategory
        {
            Default = 4,
            Referring = 16,
            Client = 32
        }
    }
}
