using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Models.Admin
{
    /// <summary>
    /// The key the application identifies itself with (kept in the application properties under
    /// Constants.APP_PRACTICE_KEY_TYPE): its kind, its value and the name it is sent under.
    /// </summary>
    public class PracticeKeyTypeModel
    {
        public PracticeKeyType KeyType { get; set; }
        public string Value { get; set; }
        public string Key { get; set; }
    }
}
