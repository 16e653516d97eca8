using System.Collections.Generic;

namespace EVVETIA.Objects.Models.User
{
    /// <summary>
    /// A list of users; the practice user screens also keep the role choices in it (one entry a
    /// role: RoleName, RoleID, RoleBitValue).
    /// </summary>
    public class ListUserModel : List<LogonModel>
    {
    }
}
