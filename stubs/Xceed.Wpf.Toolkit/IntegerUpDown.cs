// Stand-in for Xceed.Wpf.Toolkit.IntegerUpDown: a text box that holds a whole number kept between Minimum and Maximum.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Unlike Xceed's IntegerUpDown, this stub has no spin buttons, no arrow-key or mouse-wheel
    /// stepping and no Increment. The number changes only by typing or by setting Value.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((IntegerUpDown)d).Text = e.NewValue?.ToString() ?? string.Empty, (d, v) => ((IntegerUpDown)d).Clamp((int?)v)));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue));

        public int? Value { get => (int?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public int Minimum { get => (int)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public int Maximum { get => (int)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        private object Clamp(int? value)
        {
            if (value == null) return null;
            return System.Math.Max(Minimum, System.Math.Min(Maximum, value.Value));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (int.TryParse(Text, out int number) && number != Value)
            {
                Value = number;
            }
        }
    }
}
