/*
 * Data holder for one per-screen lock rule of a practice: the screen id and name, a note type, a
 * table name, an AutoLockDays count, and PM and PA flags. PracticeSettingModel carries a list of
 * these in LockSetting.
 */
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class LockSettingModel
    {
        public Guid ID { get; set; }
        public int ScreenId { get; set; }
        public string ScreenName { get; set; }
        public string Name { get; set; }
        public Guid PracticeId { get; set; }
        public int AutoLockDays { get; set; }
        public string NoteType { get; set; }
        public string TableName { get; set; }
        public bool PM { get; set; }
        public bool PA { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
