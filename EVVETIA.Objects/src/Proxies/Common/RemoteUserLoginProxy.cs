/*
 * Records one remote user login: the user, logon name, practice, device, login time and
 * application version.
 */
using EVVETIA.Objects.Proxies.Common.Installation;
using System;

namespace EVVETIA.Objects.Proxies.Common
{
    public class RemoteUserLoginProxy
    {
        public int ID { get; set; }

        public int RemoteUserID { get; set; }

        public string LogonName { get; set; }

        public int MasterPracticeID { get; set; }

        public DeviceProxy Device { get; set; }

        public DateTime LoginDate { get; set; }

        public string ApplicationVersion { get; set; }
    }
}
