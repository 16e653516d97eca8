namespace EVVETIA.Objects.Models.Master
{
    /// <summary>
    /// The outline colour given to one tooth of the dental chart (Tooth is the tooth's id).
    /// </summary>
    public class ToothColor
    {
        public string Tooth { get; set; }

        public string Color { get; set; }
    }
}
