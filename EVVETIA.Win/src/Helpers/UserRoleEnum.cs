namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Role bit values of the users whose patients are limited to their own (see UserRole of the
    /// object layer): practitioner 4, referring vet 16, client 32.
    /// </summary>
    public enum UserRoleEnum : short
    {
        Practitioner = 4,
        ReferringVet = 16,
        Client = 32
    }
}
