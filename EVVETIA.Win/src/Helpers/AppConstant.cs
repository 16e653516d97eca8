using EVVETIA.Objects.Constants;

namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Application constants of the owner screens.
    /// </summary>
    public static class AppConstant
    {
        /// <summary>
        /// Role bit values under the names the owner screens use, each one a bit of the object
        /// layer's UserRole: Admin is SysAdmin (1), SessionAdmin is PracAdmin (2), Reporting is
        /// PracVet (4) and Rep10 is the bit 0x10, RefVet (16).
        /// </summary>
        public enum Role
        {
            Admin = UserRole.SysAdmin,
            SessionAdmin = UserRole.PracAdmin,
            Reporting = UserRole.PracVet,
            Rep10 = UserRole.RefVet
        }
    }
}
