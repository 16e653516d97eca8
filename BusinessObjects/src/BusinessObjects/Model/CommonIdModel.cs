namespace BusinessObjects.Model
{
    /// <summary>
    /// A drop-down entry keyed by a number, as the web API returns it (the anaesthetic chart's CRI
    /// lists).
    /// </summary>
    public class CommonIdModel
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
