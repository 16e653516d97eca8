// Stand-in for Telerik UI for WPF: RadScheduleView, a schedule of appointments. Plainly drawn: one row per slot of the
// visible days, each row holding the appointments that start in it; double-clicking selects a slot or an appointment,
// and dragging an appointment onto another row moves it there through DragDropBehavior.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.ScheduleView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The stub draws one fixed list of slot rows covering VisibleDays days. Unlike Telerik's
    /// control it has no view definitions, so there are no day, week, month or timeline views to
    /// switch between.
    /// </summary>
    public class RadScheduleView : ScrollViewer
    {
        public static readonly DependencyProperty AppointmentsSourceProperty = DependencyProperty.Register(nameof(AppointmentsSource), typeof(IEnumerable), typeof(RadScheduleView),
            new PropertyMetadata(null, (d, e) => ((RadScheduleView)d).OnAppointmentsSourceChanged(e.OldValue as INotifyCollectionChanged, e.NewValue as INotifyCollectionChanged)));

        public static readonly DependencyProperty CurrentDateProperty = DependencyProperty.Register(nameof(CurrentDate), typeof(DateTime), typeof(RadScheduleView),
            new PropertyMetadata(DateTime.Today, (d, e) => ((RadScheduleView)d).Rebuild()));

        private readonly StackPanel rows = new StackPanel();
        private Point dragStart;
        private IAppointment pressed;

        public RadScheduleView()
        {
            Content = rows;
            AllowDrop = true;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Rebuild();
        }

        /// <summary>The appointments shown (IAppointment items).</summary>
        public IEnumerable AppointmentsSource
        {
            get => (IEnumerable)GetValue(AppointmentsSourceProperty);
            set => SetValue(AppointmentsSourceProperty, value);
        }

        /// <summary>The first day shown.</summary>
        public DateTime CurrentDate
        {
            get => (DateTime)GetValue(CurrentDateProperty);
            set => SetValue(CurrentDateProperty, value);
        }

        public int VisibleDays { get; set; } = 7;

        public TimeSpan SlotLength { get; set; } = TimeSpan.FromMinutes(15);

        /// <summary>Rules and moves of dragging appointments between slots.</summary>
        public ScheduleViewDragDropBehavior DragDropBehavior { get; set; } = new ScheduleViewDragDropBehavior();

        /// <summary>The days shown: CurrentDate and the VisibleDays that follow.</summary>
        public DateSpan VisibleRange => new DateSpan(CurrentDate.Date, CurrentDate.Date.AddDays(VisibleDays));

        public Slot SelectedSlot { get; set; }

        public IAppointment SelectedAppointment { get; set; }

        private void OnAppointmentsSourceChanged(INotifyCollectionChanged oldSource, INotifyCollectionChanged newSource)
        {
            if (oldSource != null) oldSource.CollectionChanged -= SourceChanged;
            if (newSource != null) newSource.CollectionChanged += SourceChanged;
            Rebuild();
        }

        private bool rebuildQueued;

        /// <summary>A reload's many changes redraw once, after they are done.</summary>
        private void SourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (rebuildQueued) return;
            rebuildQueued = true;
            Dispatcher.BeginInvoke(new Action(() => { rebuildQueued = false; Rebuild(); }));
        }

        /// <summary>Draws a row for each slot of the visible days with the appointments that start in it.</summary>
        public void Rebuild()
        {
            rows.Children.Clear();
            var appointments = (AppointmentsSource ?? new IAppointment[0]).OfType<IAppointment>().ToList();
            for (var start = VisibleRange.Start; start < VisibleRange.End; start += SlotLength)
            {
                var slot = new Slot(start, start + SlotLength);
                var row = new DockPanel { Tag = slot, Background = start.Minute == 0 ? Brushes.WhiteSmoke : Brushes.White, MinHeight = 18 };
                var time = new TextBlock { Text = start.ToString("ddd dd MMM HH:mm"), Width = 120, Foreground = Brushes.Gray };
                DockPanel.SetDock(time, Dock.Left);
                row.Children.Add(time);
                var chips = new WrapPanel();
                // An appointment shows only as a chip in the row of the slot where it starts.
                // Telerik's schedule draws it across every slot its span covers.
                foreach (var appointment in appointments.Where(a => a.Start >= slot.Start && a.Start < slot.End))
                {
                    chips.Children.Add(new Border
                    {
                        Tag = appointment,
                        Background = Brushes.LightSteelBlue,
                        Margin = new Thickness(1),
                        Padding = new Thickness(4, 0, 4, 0),
                        Child = new TextBlock { Text = $"{appointment.Start:HH:mm}-{appointment.End:HH:mm} {appointment.Subject}" },
                    });
                }
                row.Children.Add(chips);
                rows.Children.Add(row);
            }
        }

        private T Under<T>(object source) where T : class
        {
            for (var element = source as DependencyObject; element != null && element != this; element = VisualTreeHelper.GetParent(element))
            {
                if (element is FrameworkElement framework && framework.Tag is T found) return found;
            }
            return null;
        }

        /// <summary>A press selects the appointment or the slot under the pointer.</summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            SelectedSlot = Under<Slot>(e.OriginalSource);
            SelectedAppointment = pressed = Under<IAppointment>(e.OriginalSource);
            dragStart = e.GetPosition(this);
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (pressed == null || e.LeftButton != MouseButtonState.Pressed) return;
            var moved = e.GetPosition(this) - dragStart;
            if (Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            var appointment = pressed;
            pressed = null;
            if (DragDropBehavior.CanStartDrag(State(appointment, null)))
            {
                // The stub drags with WPF's DragDrop and stores the appointment under the
                // IAppointment type, rather than using Telerik's DragDropManager.
                DragDrop.DoDragDrop(this, new DataObject(typeof(IAppointment), appointment), DragDropEffects.Move);
            }
        }

        /// <summary>A drop on a row moves the dragged appointment to that slot, keeping its length, if the behaviour allows.</summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            var appointment = e.Data.GetData(typeof(IAppointment)) as IAppointment;
            var slot = Under<Slot>(e.OriginalSource);
            if (appointment == null || slot == null) return;
            // Only moves are supported here: the stub never calls the behaviour's resize methods,
            // while Telerik lets an appointment be resized by dragging its edges.
            var state = State(appointment, new DragDropSlot(slot.Start, slot.Start + (appointment.End - appointment.Start), appointment));
            if (DragDropBehavior.CanDrop(state))
            {
                DragDropBehavior.Drop(state);
            }
            DragDropBehavior.DragDropCompleted(state);
            Rebuild();
        }

        private DragDropState State(IAppointment appointment, Slot destination)
        {
            return new DragDropState
            {
                Appointment = appointment,
                DraggedAppointments = new[] { appointment },
                DestinationSlots = destination == null ? Enumerable.Empty<Slot>() : new[] { destination },
                DestinationAppointmentsSource = AppointmentsSource,
                IsControlPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Control),
            };
        }
    }
}
