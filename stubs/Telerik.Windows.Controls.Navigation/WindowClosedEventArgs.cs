// Stand-in for Telerik UI for WPF: WindowClosedEventArgs, how a RadWindow dialog was closed.
using System;

namespace Telerik.Windows.Controls
{
    public class WindowClosedEventArgs : EventArgs
    {
        public WindowClosedEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        /// <summary>True for OK, false for Cancel, null when the dialog was closed another way.</summary>
        public bool? DialogResult { get; }
    }
}
