/*
 * Logs the outcome of processing one remote user, with any error message and audit fields.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common
{
   public class RemoteUserProcessingLogProxy
    {
        public int ID { get; set; }

        public int RemoteUserID { get; set; }

        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }

        public string CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }

        public string ModifiedBy { get; set; }

        public DateTime ModifiedDate { get; set; }
    }
}
