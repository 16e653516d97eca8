// Stand-in for Telerik UI for WPF: GridViewLength, the width of a RadGridView column in pixels (it converts to the WPF column width).
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public struct GridViewLength
    {
        public GridViewLength(double pixels)
        {
            Value = pixels;
        }

        /// <summary>The width in pixels.</summary>
        public double Value { get; }

        public static implicit operator DataGridLength(GridViewLength value) => new DataGridLength(value.Value);

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
