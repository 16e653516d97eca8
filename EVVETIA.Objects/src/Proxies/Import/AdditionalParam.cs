/*
 * Holds one key with an untyped value; the constructor sets both, and both stay settable.
 */
namespace EVVETIA.Objects.Proxies.Import
{
    public class AdditionalParam
    {
        public string Key { get; set; }
        public object Value { get; set; }
        public AdditionalParam(string key, object value)
        {
            Key = key;
            Value = value;
        }
    }
}
