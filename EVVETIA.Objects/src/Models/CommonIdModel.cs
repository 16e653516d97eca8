namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// A dropdown entry keyed by a number; Text holds an optional longer description.
    /// </summary>
    public class CommonIdModel
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }
    }
}
