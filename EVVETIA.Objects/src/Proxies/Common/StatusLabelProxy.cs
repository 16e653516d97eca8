/*
 * Pairs a status type and its text with tooltip text keyed by status.
 */
using EVVETIA.Objects.Constants;
using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Proxies.Common
{
    public class StatusLabelProxy
    {
        public LabelStatus Type { get; set; }

        public string Text { get; set; }

        public Dictionary<LabelStatus, string> Tooltips { get; set; }
    }
}
