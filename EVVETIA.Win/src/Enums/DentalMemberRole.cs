namespace EVVETIA.Win.Enums
{
    /// <summary>
    /// Role bit values of the users whose records the medical history narrows to their own: the
    /// owner (client, 32), the referring vet (16) and the practice vet (4), each one a bit of the
    /// object layer's UserRole.
    /// </summary>
    public enum DentalMemberRole
    {
        OD = Objects.Constants.UserRole.Client,
        RO = Objects.Constants.UserRole.RefVet,
        PR = Objects.Constants.UserRole.PracVet
    }
}
