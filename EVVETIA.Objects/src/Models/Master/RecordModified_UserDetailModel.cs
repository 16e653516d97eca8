using System;

namespace EVVETIA.Objects.Models.Master
{
    /// <summary>
    /// A user who holds a record open (the record's lock): which record, on which screen, by whom,
    /// and whether the view was loaded or unloaded. UserName is the name shown in the "in use by"
    /// notice.
    /// </summary>
    public class RecordModified_UserDetailModel
    {
        public Guid ID { get; set; }
        public Guid RecordID { get; set; }
        public int ScreenID { get; set; }
        public Guid UserID { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// "ViewLoaded" when the record is opened, "ViewUnLoaded" when it is left.
        /// </summary>
        public string Status { get; set; }
    }
}
