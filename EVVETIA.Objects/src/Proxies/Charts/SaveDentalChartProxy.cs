using System;

namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// What the chart service answers when a dental chart is saved: the chart's id and the id of
    /// the note made for it.
    /// </summary>
    public class SaveDentalChartProxy
    {
        public Guid ID { get; set; }

        public Guid NoteID { get; set; }
    }
}
