namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Screen IDs under which a screen records who has a medical record open (the note type of
    /// the record the screen edits).
    /// </summary>
    public enum ScreenNoteIDType
    {
        CaseSummary = Objects.Constants.NoteType.CaseSummary
    }
}
