/*
 * Pairs the system-wide settings model with the practice settings model in one object.
 */
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Objects.Proxies.Common
{
    public class AppSettingProxy
    {
        public SystemSettingModel SystemSetting { get; set; }

        public PracticeSettingModel PracticeSetting { get; set; }
    }
}
