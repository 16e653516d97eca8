// Stand-in for Telerik UI for WPF: DataControl, the base of Telerik's data controls, here a WPF data grid (its Items also convert to a DataItemCollection).
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public abstract class DataControl : DataGrid
    {
        /// <summary>Reads the items source again and redraws the rows.</summary>
        public void Rebind()
        {
            if (ItemsSource != null) Items.Refresh();
        }
    }
}
