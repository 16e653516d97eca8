namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Role bit values under the names the discharge summary's note search uses: the owner
    /// (client, 32), the practice vet (4) and the referring vet (16), each one a bit of the object
    /// layer's UserRole.
    /// </summary>
    public enum RoleMapping
    {
        Owner = Objects.Constants.UserRole.Client,
        Veterinarian = Objects.Constants.UserRole.PracVet,
        VetPracticeOwner = Objects.Constants.UserRole.RefVet
    }
}
