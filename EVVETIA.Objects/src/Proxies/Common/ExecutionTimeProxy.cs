/*
 * Records one timed execution: installation, source, mode, description, duration and creation
 * time.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common
{
    public class ExecutionTimeProxy
    {
        public long ID { get; set; }

        public int InstallationID { get; set; }

        public int SourceID { get; set; }

        public int ExecutionMode { get; set; }

        public string ExecutionInfo { get; set; }

        public double ExecutionTime { get; set; }

        public DateTime CreatedOn { get; set; }
    }
}
