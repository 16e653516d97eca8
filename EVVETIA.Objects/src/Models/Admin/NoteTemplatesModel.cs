/*
 * Data holder for a note template with title and content text. Its type is kept twice, as
 * TemplateType text and as TemplateTypeID, and nothing here keeps the two in step, so code that
 * changes one should set the other.
 */
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class NoteTemplatesModel : BaseClass
    {
        #region Model Properties
        public Guid ID { get; set; }
        public string TemplateContent { get; set; }
        public string TemplateTitle { get; set; }
        public string TemplateType { get; set; }
        public int TemplateTypeID { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
        public Guid ModifiedBy { get; set; }
        #endregion
    }
}
