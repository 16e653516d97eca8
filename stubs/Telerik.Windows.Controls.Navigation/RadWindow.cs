// Stand-in for Telerik UI for WPF: RadWindow, a WPF window; its predefined dialogs are shown as message boxes.
using System.Windows;

namespace Telerik.Windows.Controls
{
    public class RadWindow : Window
    {
        /// <summary>Shows the message with an OK button and waits until it is closed.</summary>
        public static void Alert(DialogParameters parameters)
        {
            var owner = parameters.Owner as Window ?? (parameters.Owner == null ? null : GetWindow(parameters.Owner));
            string text = parameters.Content?.ToString() ?? string.Empty;
            string caption = parameters.Header?.ToString() ?? string.Empty;
            if (owner != null) MessageBox.Show(owner, text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
            else MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
