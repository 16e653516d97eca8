// Stand-in for Telerik UI for WPF: DialogParameters, what RadWindow.Alert shows and whom it belongs to.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class DialogParameters
    {
        /// <summary>The dialog's title.</summary>
        public object Header { get; set; }

        /// <summary>The dialog's message.</summary>
        public object Content { get; set; }

        /// <summary>The control whose window owns the dialog; the dialog is centred on it.</summary>
        public ContentControl Owner { get; set; }
    }
}
