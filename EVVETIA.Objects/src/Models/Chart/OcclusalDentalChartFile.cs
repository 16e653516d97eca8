/*
 * Bundles a FileModel with the patient id, chart id and integer note type it belongs to.
 */
using System;

namespace EVVETIA.Objects.Models.Chart
{
    public class OcclusalDentalChartFile
    {
        public Guid PatientId { get; set; }
        public int NoteTypeId { get; set; }
        public Guid ChartId { get; set; }
        public FileModel OcclusalFile { get; set; }
    }
}
