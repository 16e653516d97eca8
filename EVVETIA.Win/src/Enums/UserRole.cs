namespace EVVETIA.Win.Enums
{
    /// <summary>
    /// Role bit values under the names the referring vet screens use, each one a bit of the
    /// object layer's UserRole (EVVETIA.Objects.Constants.UserRole): Administrator is SysAdmin (1),
    /// ClientAdministrator PracAdmin (2), Veterinarian PracVet (4), ReferringVetStaff VetTech (8)
    /// and RefVet RefVet (16).
    /// </summary>
    public enum UserRole
    {
        Administrator = Objects.Constants.UserRole.SysAdmin,
        ClientAdministrator = Objects.Constants.UserRole.PracAdmin,
        Veterinarian = Objects.Constants.UserRole.PracVet,
        ReferringVetStaff = Objects.Constants.UserRole.VetTech,
        RefVet = Objects.Constants.UserRole.RefVet
    }
}
