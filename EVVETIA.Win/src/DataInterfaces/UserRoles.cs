namespace EVVETIA.Win.DataInterfaces
{
    /// <summary>
    /// Whole RoleBitValue values of the staff roles that manage the practice's users, compared
    /// as plain numbers with a user's RoleBitValue (same bits as EVVETIARoles).
    /// </summary>
    public static class UserRoles
    {
        public const int SystemAdministrator = 1;
        public const int PracticeDirector = 2;
        public const int PracticeManager = 128;
    }
}
