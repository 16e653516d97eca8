namespace BusinessObjects.Model
{
    /// <summary>
    /// A note attached to a chart or a chart time entry.
    /// </summary>
    public class NotesModel
    {
        public System.Guid ID { get; set; }

        public string Notes { get; set; }
    }
}
