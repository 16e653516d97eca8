namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Role bit values under the names the discharge summary's client list uses: the client (32),
    /// the referring vet user (16) and the practice vet (4), each one a bit of the object layer's
    /// UserRole.
    /// </summary>
    public enum ApplicationRoleType
    {
        Client = Objects.Constants.UserRole.Client,
        VatUser = Objects.Constants.UserRole.RefVet,
        Vat = Objects.Constants.UserRole.PracVet
    }
}
