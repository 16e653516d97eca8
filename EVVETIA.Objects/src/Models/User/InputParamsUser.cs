using System;

namespace EVVETIA.Objects.Models.User
{
    /// <summary>
    /// What activating or deactivating a practice user sends: the user, whether the user is
    /// inactive now (so is to be activated), and who made the change.
    /// </summary>
    public class InputParamsUser
    {
        public Guid UserId { get; set; }
        public bool IsInActive { get; set; }
        public Guid Modifiedby { get; set; }
    }
}
