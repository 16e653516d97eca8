/*
 * Carries an installation registration: source version, key, practice, device, an uninstall flag
 * and the response sent back.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common.Installation
{
    public class InstallationProxy
    {
        public int ID { get; set; }

        public string SourceVersion { get; set; }

        public string RegistrationKey { get; set; }

        public Guid PracticeID { get; set; }

        public DeviceProxy Device { get; set; }

        public bool IsUninstallation { get; set; }

        public ResponseProxy Response { get; set; }
    }
}
