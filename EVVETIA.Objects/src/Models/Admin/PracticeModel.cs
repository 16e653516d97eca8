/*
 * Data holder for a practice: its name, type, active and deleted flags, audit fields, and the
 * ContactID and LogoFileID references.
 */
using EVVETIA.Objects.Models.User;
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class PracticeModel : BaseClass
    {
        #region Model Properties
        public Guid ID { get; set; }
        public string Name { get; set; }
        public Guid ContactID { get; set; }
        public Guid LogoFileID { get; set; }
        public string Type { get; set; }

        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
        public Guid ModifiedBy { get; set; }
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Both stay null until loading code fills them. Setting one does not update ContactID or
        /// LogoFileID, so the ids and the objects can disagree.
        /// </summary>
        public ContactModel ContactDetails { get; set; }
        public FileModel LogoFileDetail { get; set; }
        #endregion
    }
}
