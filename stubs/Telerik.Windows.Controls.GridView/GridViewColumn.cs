// Stand-in for Telerik UI for WPF: GridViewColumn, a RadGridView column that shows its CellTemplate, with a cell background and a visibility switch.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class GridViewColumn : DataGridTemplateColumn
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(nameof(Background), typeof(Brush), typeof(GridViewColumn),
            new PropertyMetadata(null, (d, e) => ((GridViewColumn)d).ApplyBackground()));

        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(GridViewColumn),
            new PropertyMetadata(true, (d, e) => ((GridViewColumn)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        private Style ownCellStyle;

        /// <summary>The background of the column's cells; null leaves the grid's own.</summary>
        public Brush Background
        {
            get => (Brush)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        /// <summary>Whether the column is shown.</summary>
        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        private void ApplyBackground()
        {
            // The cell style this column set itself is replaced; a style set from outside is kept as the base.
            var basedOn = ReferenceEquals(CellStyle, ownCellStyle) ? ownCellStyle?.BasedOn : CellStyle;
            if (Background == null)
            {
                ownCellStyle = null;
                CellStyle = basedOn;
                return;
            }
            ownCellStyle = new Style(typeof(DataGridCell), basedOn);
            ownCellStyle.Setters.Add(new Setter(Control.BackgroundProperty, Background));
            ownCellStyle.Seal();
            CellStyle = ownCellStyle;
        }
    }
}
