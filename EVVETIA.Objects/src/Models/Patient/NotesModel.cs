using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Models.Patient
{
    /// <summary>
    /// A note of a patient's medical record, with its attached files and the images shown on its
    /// report.
    /// </summary>
    public class NotesModel : BaseClass
    {
        public Guid ID { get; set; }
        public Guid NoteId { get; set; }
        public Guid PracticeID { get; set; }
        public Guid PatientID { get; set; }
        public string PatientName { get; set; }
        public string PatientCode { get; set; }
        public Guid ClientID { get; set; }
        public string ClientName { get; set; }
        public string ClientLastName { get; set; }
        public Guid VetID { get; set; }
        public string VetName { get; set; }

        /// <summary>
        /// A NoteType value.
        /// </summary>
        public int NoteType { get; set; }
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string Notes { get; set; }

        public bool IsFlowsheet { get; set; }
        public string FlowsheetNotes { get; set; }
        public string FlowsheetProcedure { get; set; }
        public bool IsPatientImageViewing { get; set; }
        public bool IsPrintPreview { get; set; }
        public string PdfSignatureBy { get; set; }

        public List<FileModel> FileDetails { get; set; }
        public List<Guid> RemoveFiles { get; set; }
        public List<FileModel> ImagesShownOnReportDetails { get; set; }
        public List<Guid> RemoveImagesShownOnReport { get; set; }

        /// <summary>
        /// One attached file of the note, when the note is flattened to a row per file.
        /// </summary>
        public Guid NotesFileID { get; set; }
        public string NotesFileName { get; set; }
        public string NotesFilePath { get; set; }
        public string NotesFileType { get; set; }

        public Guid CreatedBy { get; set; }
        public Guid ModifiedBy { get; set; }
    }
}
