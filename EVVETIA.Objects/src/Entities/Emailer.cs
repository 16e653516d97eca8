using System.Collections.Generic;

namespace EVVETIA.Objects.Entities
{
    /// <summary>
    /// One e-mail ready to send: recipients, subject and the HTML body filled from a template.
    /// </summary>
    public class Emailer
    {
        public List<string> ToList { get; set; }

        public List<string> CcList { get; set; }

        public List<string> BccList { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
    }
}
