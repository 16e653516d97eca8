/*
 * Represents one medical-history note for display: stored fields plus read-only properties that
 * format weight, title, date and a plain-text preview anew on each read. The weight text appears
 * only while a user is logged in, and dates use EVVETIAHelper's shared formatting.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies.Common;
using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Proxies.Patient
{
    public class MedicalHistoryProxy
    {
        public Guid RecordID { get; set; }
        public DateTime NoteDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Title { get; set; }
        public decimal BodyWeight { set; get; }
        public string Unit { set; get; }
        public string Notes { get; set; }
        public string NotesPlainText { get; set; }
        /// <summary>
        /// Empty when no user is logged in; otherwise weight and unit joined by a space, so 12.5
        /// and kg give "12.5 kg".
        /// </summary>
        public string BodyWeightWithMetrics
        {
            get
            {
                string results = string.Empty;
                var loggedInUser = EVVETIAHelper.GetLoggedInUser();
                if (loggedInUser != null)
                {
                    results = $"{this.BodyWeight} {this.Unit}";
                }
                return results;
            }
        }
        public string NoteType { get; set; }
        /// <summary>
        /// Joins NoteType and Title with " - "; a null or empty part becomes empty, so with both
        /// missing the result is still " - ".
        /// </summary>
        public string NoteTile
        {
            get
            {
                return $"{(!string.IsNullOrEmpty(this.NoteType) ? this.NoteType : string.Empty)} - {(!string.IsNullOrEmpty(this.Title) ? this.Title : string.Empty)}";
            }
        }
        public NoteType NoteTypeEnum { get; set; }
        public NoteType ScreenNameEnum { get; set; }
        /// <summary>
        /// Null rather than a formatted string when NoteDate still holds its default value.
        /// </summary>
        public string FormattedNoteDate
        {
            get
            {
                if (NoteDate != DateTime.MinValue)
                {
                    return EVVETIAHelper.GetFormattedDate(NoteDate);
                }
                else
                {
                    return null;
                }
            }
        }
        public List<FileProxy> Files { get; set; }
        public string FullFormattedNotes
        {
            get
            {
                return EVVETIAHelper.TextToHide(NotesPlainText, 25);
            }
        }
    }
}
