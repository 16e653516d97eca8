namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The practice's default note templates (from its settings at sign-in), kept as the
    /// "addTemplatesDetails" application property for the note screens.
    /// </summary>
    public class DefaultTemplatesDetails
    {
        public string CaseSummaryTemplateValue { get; set; }
        public string ConsultationTemplateValue { get; set; }
        public string MasterProblemListTemplateValue { get; set; }
        public string ProgressNotesTemplateValue { get; set; }
        public string RecheckTemplateValue { get; set; }
    }
}
