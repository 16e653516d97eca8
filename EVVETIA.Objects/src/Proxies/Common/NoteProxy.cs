/*
 * Holds one note with its patient, client and practice details, the files already attached, the
 * files to upload and the ids of files to remove. Title must be present and at most 50 characters
 * long. FutureDateAttribute accepts only dates later than the current local time.
 */
using EVVETIA.Objects.Constants;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using EVVETIA.Objects.Helpers;

namespace EVVETIA.Objects.Proxies.Common
{
    public class NoteProxy : RecordIdentifierProxy
    {
        public Guid ID { get; set; }

        public string Notes { get; set; }

        [Required(ErrorMessage = "Please enter Title"), MaxLength(50, ErrorMessage = "Name cannot be longer than 50 characters.")]
        public string Title { get; set; }

        public string PatientName { get; set; }

        public string ClientName { get; set; }

        public Guid ClientID { get; set; }

        public Guid PatientID { get; set; }

        public string Species { get; set; }

        public string Breed { get; set; }

        public DateTime PatientDOB { get; set; }

        public int Type { get; set; }

        public string NoteDate { get; set; }

        public Guid PracticeID { get; set; }

        public Guid VetID { get; set; }

        /// <summary>
        /// Hides the IsDeleted inherited from RecordIdentifierProxy, so code holding the note as
        /// the base type reads a separate value.
        /// </summary>
        public bool IsDeleted { get; set; }

        public List<FileProxy> Files { get; set; }

        public List<FileProxy> UploadFiles { get; set; }

        public List<Guid> RemoveFiles { get; set; }

        public string FormattedPatientDOB
        {
            get
            {
                var formattedDate = string.Empty;
                // An unset DateTime equals MinValue, so an unknown birth date shows as an empty
                // string.
                if (this.PatientDOB != DateTime.MinValue)
                {
                    formattedDate = EVVETIAHelper.GetFormattedDate(this.PatientDOB);
                }

                return formattedDate;
            }
        }
    }

    public class FutureDateAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // Null fails. Any other value goes through Convert.ToDateTime, so a value that can't
            // be converted throws instead of returning false. A date equal to now fails because
            // the comparison is strict.
            return value != null && (Convert.ToDateTime(value) > DateTime.Now);
        }
    }
}
