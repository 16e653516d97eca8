// Stand-in for Telerik UI for WPF: RadDateTimePicker, a date picker that shows and reads dates in its Culture's short date pattern.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Telerik.Windows.Controls
{
    public class RadDateTimePicker : DatePicker
    {
        public static readonly DependencyProperty CultureProperty = DependencyProperty.Register(nameof(Culture), typeof(CultureInfo), typeof(RadDateTimePicker),
            new PropertyMetadata(null, (d, e) => ((RadDateTimePicker)d).ShowInCulture()));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble,
            typeof(SelectionChangedEventHandler), typeof(RadDateTimePicker));

        private TextBox textBox;

        public RadDateTimePicker()
        {
            Loaded += (s, e) => ShowInCulture();
        }

        /// <summary>
        /// The culture whose short date pattern (which may be changed after it is set) the picker shows
        /// and reads dates in; null keeps WPF's own formatting.
        /// </summary>
        public CultureInfo Culture
        {
            get => (CultureInfo)GetValue(CultureProperty);
            set => SetValue(CultureProperty, value);
        }

        /// <summary>Raised when the selected date changes, with the old and new date.</summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        /// <summary>The picked date (the same value as SelectedDate); null when none is picked.</summary>
        public DateTime? SelectedValue
        {
            get => SelectedDate;
            set => SelectedDate = value;
        }

        /// <summary>
        /// The text currently in the picker's box. Setting null or blank text clears the box and the
        /// picked date; other text is read as a date in Culture (or the current culture) and picked
        /// when it is one, otherwise only shown.
        /// </summary>
        public string DateTimeText
        {
            get => textBox?.Text ?? Text;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    SelectedDate = null;
                    if (textBox != null) textBox.Text = string.Empty;
                    return;
                }
                var culture = Culture ?? CultureInfo.CurrentCulture;
                if (DateTime.TryParseExact(value.Trim(), culture.DateTimeFormat.ShortDatePattern, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime date)
                    || DateTime.TryParse(value.Trim(), culture, DateTimeStyles.AllowWhiteSpaces, out date))
                {
                    SelectedDate = date.Date;
                }
                else if (textBox != null)
                {
                    textBox.Text = value;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            if (textBox != null)
            {
                textBox.PreviewLostKeyboardFocus -= OnTextBoxLeaving;
                textBox.PreviewKeyDown -= OnTextBoxKeyDown;
            }
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (textBox != null)
            {
                textBox.PreviewLostKeyboardFocus += OnTextBoxLeaving;
                textBox.PreviewKeyDown += OnTextBoxKeyDown;
            }
            ShowInCulture();
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems));
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(ShowInCulture));
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) CommitTypedText();
        }

        private void OnTextBoxLeaving(object sender, KeyboardFocusChangedEventArgs e) => CommitTypedText();

        // The base picker reads the box in its own culture when the box loses focus or Enter is pressed.
        // The typed text is read here first in Culture, and the box is handed the date in the base
        // picker's own format, so the base picker takes it unchanged; the Culture form is shown again afterwards.
        private void CommitTypedText()
        {
            var culture = Culture;
            if (culture == null || textBox == null || string.IsNullOrWhiteSpace(textBox.Text)) return;
            string text = textBox.Text.Trim();
            if (!DateTime.TryParseExact(text, culture.DateTimeFormat.ShortDatePattern, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime date)
                && !DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out date))
                return;
            SelectedDate = date.Date;
            var own = CultureInfo.CurrentCulture;
            if (Language != null && DependencyPropertyHelper.GetValueSource(this, LanguageProperty).BaseValueSource != BaseValueSource.Default)
                own = Language.GetSpecificCulture();
            textBox.Text = date.Date.ToString(SelectedDateFormat == DatePickerFormat.Long ? own.DateTimeFormat.LongDatePattern : own.DateTimeFormat.ShortDatePattern, own);
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(ShowInCulture));
        }

        private void ShowInCulture()
        {
            var culture = Culture;
            if (culture == null || textBox == null || SelectedDate == null || textBox.IsKeyboardFocusWithin) return;
            string text = SelectedDate.Value.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
            if (textBox.Text != text) textBox.Text = text;
        }
    }
}
