// Stand-in for Telerik UI for WPF: ScheduleViewDragDropBehavior, the rules and moves of dragging and resizing schedule appointments.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls.ScheduleView;

namespace Telerik.Windows.Controls
{
    public class ScheduleViewDragDropBehavior
    {
        public virtual bool CanStartDrag(DragDropState state) => state.DraggedAppointments.Any();

        /// <summary>A drop needs a destination schedule and one slot for each dragged appointment.</summary>
        public virtual bool CanDrop(DragDropState state) =>
            state.DestinationAppointmentsSource != null && state.DestinationSlots.Count() >= state.DraggedAppointments.Count();

        /// <summary>Moves each dragged appointment to its destination slot and adds it to the destination schedule if it is not there yet.</summary>
        public virtual void Drop(DragDropState state)
        {
            var slots = state.DestinationSlots.ToList();
            var dragged = state.DraggedAppointments.ToList();
            for (int i = 0; i < dragged.Count && i < slots.Count; i++)
            {
                dragged[i].Start = slots[i].Start;
                dragged[i].End = slots[i].End;
                if (state.DestinationAppointmentsSource is IList target && !target.Contains(dragged[i]) && !target.IsReadOnly && !target.IsFixedSize)
                    target.Add(dragged[i]);
            }
        }

        public virtual void DragDropCompleted(DragDropState state)
        {
        }

        /// <summary>Leaves the dragged appointments where they were.</summary>
        public virtual void DragDropCanceled(DragDropState state)
        {
        }

        public virtual bool CanStartResize(DragDropState state) => state.Appointment != null;

        /// <summary>A resize needs a destination span that ends after it starts.</summary>
        public virtual bool CanResize(DragDropState state)
        {
            var slot = state.DestinationSlots.FirstOrDefault();
            return slot != null && slot.End > slot.Start;
        }

        /// <summary>Gives the resized appointment the destination span.</summary>
        public virtual void Resize(DragDropState state)
        {
            var slot = state.DestinationSlots.FirstOrDefault();
            if (slot == null || state.Appointment == null) return;
            state.Appointment.Start = slot.Start;
            state.Appointment.End = slot.End;
        }

        /// <summary>The appointments carried by dragged data: one occurrence, a list of them, or none.</summary>
        public virtual IEnumerable<IOccurrence> ConvertDraggedData(object data)
        {
            if (data is IOccurrence occurrence) return new[] { occurrence };
            if (data is IEnumerable items) return items.OfType<IOccurrence>().ToList();
            return Enumerable.Empty<IOccurrence>();
        }
    }
}
