using EVVETIA.Objects.Constants;

namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Role bit values under the names the referring vet list uses, each one a bit of the object
    /// layer's UserRole: Root is SysAdmin (1), CustomerSupport is PracAdmin (2) and Employee is
    /// PracVet (4).
    /// </summary>
    public enum AppUserRole
    {
        Root = UserRole.SysAdmin,
        CustomerSupport = UserRole.PracAdmin,
        Employee = UserRole.PracVet
    }
}
