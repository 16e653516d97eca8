namespace EVVETIA.Objects.Models.Doctor
{
    /// <summary>
    /// A referring vet's practice (clinic) as the referring vet screen lists it.
    /// </summary>
    public class ReferringVetPracticeModel
    {
        /// <summary>
        /// The practice's name; the list may show it as "Name - Place".
        /// </summary>
        public string PracticeName { get; set; }
    }
}
