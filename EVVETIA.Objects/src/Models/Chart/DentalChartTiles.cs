/*
 * Summarizes one dental chart: ids, date, patient, client and vet names, alert texts and flags,
 * record count and dentition details. It also computes LockDateVisible, which checks the lock time
 * against the current UTC time.
 */
using System;

namespace EVVETIA.Objects.Models.Chart
{
    public class DentalChartTiles : BaseClass
    {

        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public Guid PatientID { get; set; }
        public Guid VetID { get; set; }
        public DateTime Date { get; set; }

        public string PatientName { get; set; }
        public string Alert { get; set; }
        public string ClientAlert { get; set; }
        public bool IsClientDisplayAlert { get; set; }
        public bool IsDisplayAlert { get; set; }
        public string PatientCode { get; set; }
        public bool IsAutoSave { get; set; }
        public string ClientName { get; set; }
        public string ClientID { get; set; }
        public string ClientLastName { get; set; }


        public string VetName { get; set; }
        public DateTime ModifiedDate { get; set; }

        public Guid NoteID { get; set; }

        public int PracticeNoOfRecords { get; set; }
        public int SpeciesID { get; set; }

        public string Workstation { get; set; }

        public string DentitionType { get; set; }

        public bool IsDTCbyR { get; set; }

        /// <summary>
        /// When the chart locks (UTC); null while no lock is set.
        /// </summary>
        public DateTime? LockDate { get; set; }

        /// <summary>
        /// True when LockDate is null or DateTime.MinValue, or still in the future; false once it
        /// has passed. Example: with UtcNow at 10:00, a lock at 09:00 gives false and one at 11:00
        /// gives true. The comparison is against UtcNow, so a local time value shifts the result.
        /// </summary>
        public bool LockDateVisible
        {
            get
            {
                if (this.LockDate != null && this.LockDate != DateTime.MinValue)
                {
                    if (this.LockDate != null && this.LockDate < DateTime.UtcNow)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
        }

    }
}
