namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// The four quadrant templates of the dental chart: maxilla right and left, mandible right
    /// and left. Their names make the names of the quadrant images (e.g. "CDMaxR_Edit.jpeg").
    /// </summary>
    public enum DentalTemplateBodyType
    {
        MaxR,
        MaxL,
        ManR,
        ManL
    }
}
