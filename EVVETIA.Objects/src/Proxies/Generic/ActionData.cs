/*
 * Action data in three forms: an entity object, dynamic fields and URL segments.
 */
namespace EVVETIA.Objects.Proxies.Generic
{
    public class ActionData
    {
        public object EntityData { get; set; }

        public System.Dynamic.ExpandoObject DynamicData { get; set; }

        public string[] UrlData { get; set; }
    }
}
