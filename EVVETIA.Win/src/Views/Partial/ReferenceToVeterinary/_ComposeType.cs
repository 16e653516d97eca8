namespace EVVETIA.Win.Views.Partial.ReferenceToVeterinary
{
    /// <summary>
    /// The state a composed record is opened in; its value is the screen ID the discharge
    /// summary records its open record under.
    /// </summary>
    public enum _ComposeType
    {
        Unlock = Objects.Constants.NoteType.DischargeSummary
    }
}
