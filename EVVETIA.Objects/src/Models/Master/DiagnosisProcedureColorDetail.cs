using System;

namespace EVVETIA.Objects.Models.Master
{
    /// <summary>
    /// The colours a diagnosis or procedure paints on a tooth of the dental chart: crown, root,
    /// occlusal surface and outline, as colour codes ("#RRGGBB" or a colour name).
    /// </summary>
    public class DiagnosisProcedureColorDetail
    {
        public Guid ID { get; set; }

        public string CrownColorCode { get; set; }

        public string RootColorCode { get; set; }

        public string OcclusalColorCode { get; set; }

        public string OutlineColorCode { get; set; }

        /// <summary>
        /// True when the diagnosis or procedure marks a baby (deciduous) tooth.
        /// </summary>
        public bool IsBabyTooth { get; set; }
    }
}
