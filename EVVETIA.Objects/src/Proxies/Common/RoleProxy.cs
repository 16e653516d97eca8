/*
 * Describes a role by id, name, bit value, UserRole enum value, priority and selection state.
 */
using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Proxies.Common
{
    public class RoleProxy
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public int RoleBit { get; set; }

        public UserRole RoleEnum { get; set; }

        public int Priority { get; set; }

        public bool IsSelected { get; set; }
    }
}
