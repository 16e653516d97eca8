/*
 * Identifies a client device by id, name, operating system and MAC address.
 */
namespace EVVETIA.Objects.Proxies.Common.Installation
{
    public class DeviceProxy
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string OS { get; set; }

        public string MacAddress { get; set; }
    }
}
