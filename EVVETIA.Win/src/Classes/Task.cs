/*
 * Extends the ScheduleView appointment with client, patient, note, type and time-slot data, so
 * these values travel with each scheduled item. Each added property reads and writes through the
 * object returned by Storage<Task>() rather than this instance's own fields. A setter raises
 * PropertyChanged only when the new value differs from the stored one. Copy and CopyFrom carry
 * these values along with the base appointment data, so a copy keeps them.
 */
using System;

using Telerik.Windows.Controls.ScheduleView;

namespace EVVETIA.Win.Classes
{
    public class Task : Appointment
    {
        /// <summary>
        /// Backing values for the properties below; they are only read and written through
        /// Storage&lt;Task&gt;().
        /// </summary>
        private Guid _AptId;
        private Guid _ClientID;
        private Guid _PatientID;
        private string _ClientName;
        private string _PatientName;
        private Guid _NoteId;
        /// <summary>
        /// Plain int with no range check; any value is accepted.
        /// </summary>
        private int _AppointmentType;
        private string _TimeSlot;

        public Guid AptId
        {
            get
            {
                return this.Storage<Task>()._AptId;
            }

            set
            {
                // Each setter follows this pattern: it compares with the stored value first, so
                // assigning an equal value raises no change notification.
                var storage = this.Storage<Task>();
                if (storage._AptId != value)
                {
                    storage._AptId = value;
                    this.OnPropertyChanged(() => this.AptId);
                }
            }
        }

        public Guid ClientID
        {
            get
            {
                return this.Storage<Task>()._ClientID;
            }

            set
            {
                var storage = this.Storage<Task>();
                if (storage._ClientID != value)
                {
                    storage._ClientID = value;
                    this.OnPropertyChanged(() => this.ClientID);
                }
            }
        }

        public string ClientName
        {
            get
            {
                return this.Storage<Task>()._ClientName;
            }

            set
            {
                var storage = this.Storage<Task>();
                // Strings compare by value, so setting the same text, or null over null, raises no
                // notification.
                if (storage._ClientName != value)
                {
                    storage._ClientName = value;
                    this.OnPropertyChanged(() => this.ClientName);
                }
            }
        }

        public Guid PatientID
        {
            get
            {
                return this.Storage<Task>()._PatientID;
            }

            set
            {
                var storage = this.Storage<Task>();
                if (storage._PatientID != value)
                {
                    storage._PatientID = value;
                    this.OnPropertyChanged(() => this.PatientID);
                }
            }
        }

        public string PatientName
        {
            get
            {
                return this.Storage<Task>()._PatientName;
            }

            set
            {
                var storage = this.Storage<Task>();
                if (storage._PatientName != value)
                {
                    storage._PatientName = value;
                    this.OnPropertyChanged(() => this.PatientName);
                }
            }
        }

        public int AppointmentType
        {
            get
            {
                return this.Storage<Task>()._AppointmentType;
            }

            set
            {
                var storage = this.Storage<Task>();
                if (storage._AppointmentType != value)
                {
                    storage._AppointmentType = value;
                    this.OnPropertyChanged(() => this.AppointmentType);
                }
            }
        }

        public string TimeSlot
        {
            get
            {
                return this.Storage<Task>()._TimeSlot;
            }

            set
            {
                var storage = this.Storage<Task>();
                if (storage._TimeSlot != value)
                {
                    storage._TimeSlot = value;
                    this.OnPropertyChanged(() => this.TimeSlot);
                }
            }
        }

        public Guid NoteId
        {
            get
            {
                return this.Storage<Task>()._NoteId;
            }

            set
            {
                var storage = this.Storage<Task>();
                if (storage._NoteId != value)
                {
                    storage._NoteId = value;
                    this.OnPropertyChanged(() => this.NoteId);
                }
            }
        }

        public override IAppointment Copy()
        {
            // Builds an empty Task and fills it through CopyFrom, so the copy gets both these
            // fields and the base data.
            Task copiedAppointment = new Task();
            copiedAppointment.CopyFrom(this);
            return copiedAppointment;
        }

        /// <summary>
        /// All fields declared here are taken from another Task; a source that is not
        /// a Task copies just the base appointment data.
        /// </summary>
        public override void CopyFrom(IAppointment other)
        {
            var coppiedAppointment = other as Task;

            if (coppiedAppointment != null)
            {
                // Assigning through the properties raises PropertyChanged on this instance for
                // each value that differs from the current one.
                this.AptId = coppiedAppointment.AptId;
                this.ClientID = coppiedAppointment.ClientID;
                this.ClientName = coppiedAppointment.ClientName;
                this.PatientID = coppiedAppointment.PatientID;
                this.PatientName = coppiedAppointment.PatientName;
                this.NoteId = coppiedAppointment.NoteId;
                this.AppointmentType = coppiedAppointment.AppointmentType;
                this.TimeSlot = coppiedAppointment.TimeSlot;
            }

            // Runs for every source, Task or not, after the fields above are copied.
            base.CopyFrom(other);
        }
    }
}
