// Stand-in for Telerik UI for WPF: the GridViewColumn members (Background, IsVisible) on the columns of RadGridView.Columns,
// which the stand-in's grid keeps as WPF DataGridColumn items (its columns are GridViewColumn unless added from outside).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class GridViewColumnExtensions
    {
        extension(DataGridColumn column)
        {
            /// <summary>The background of the column's cells (see GridViewColumn.Background); null leaves the grid's own.</summary>
            public Brush Background
            {
                get => column is GridViewColumn own ? own.Background : null;
                set
                {
                    if (column is GridViewColumn own)
                    {
                        own.Background = value;
                        return;
                    }
                    var style = new Style(typeof(DataGridCell), column.CellStyle);
                    if (value != null) style.Setters.Add(new Setter(Control.BackgroundProperty, value));
                    column.CellStyle = style;
                }
            }

            /// <summary>Whether the column is shown (see GridViewColumn.IsVisible).</summary>
            public bool IsVisible
            {
                get => column.Visibility == Visibility.Visible;
                set
                {
                    if (column is GridViewColumn own) own.IsVisible = value;
                    else column.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
    }
}
