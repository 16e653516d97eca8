namespace EVVETIA.Win.DataInterfaces
{
    /// <summary>
    /// The practice staff roles as bits of a user's RoleBitValue (the same bits as UserRole of
    /// the object layer): a user may hold several, tested with a bitwise AND.
    /// </summary>
    public enum EVVETIARoles
    {
        SystemAdministrator = 1,
        PracticeDirector = 2,
        PracticeVeterianarian = 4,
        VeterianaryTechnician = 8,
        ReferringVeterianarian = 16,
        Receptionist = 64,
        PracticeManager = 128
    }
}
