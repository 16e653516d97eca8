namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// One entry of the medical history's record type filter: the type's name as shown, its note
    /// type ID (0 for all types) and whether it is ticked.
    /// </summary>
    public class RecordTypeClass
    {
        public string NoteType { get; set; }
        public int NoteTypeID { get; set; }
        public bool IsSelected { get; set; }
    }
}
