using System.Collections.Generic;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Base
{
    /// <summary>
    /// Hosts child views (dialogs) in windows owned by the main window. Children stack: closing
    /// closes the one opened last.
    /// </summary>
    public sealed class ChildWindowBase
    {
        private static readonly ChildWindowBase _instance = new ChildWindowBase();
        private readonly Stack<Window> _openWindows = new Stack<Window>();

        private ChildWindowBase()
        {
        }

        public static ChildWindowBase Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Shows the view in a new window over the main window, titled with the view model's
        /// ChildWindowTitle.
        /// </summary>
        public void ShowChildWindow(BaseUserControl view)
        {
            var window = new Window
            {
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = (view.DataContext as ChildWindowViewModel)?.ChildWindowTitle ?? string.Empty
            };
            var owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
            }
            window.Closed += (s, e) =>
            {
                if (_openWindows.Count > 0 && _openWindows.Peek() == window)
                {
                    _openWindows.Pop();
                }
            };
            _openWindows.Push(window);
            window.Show();
        }

        /// <summary>
        /// Closes the child window opened last; nothing happens when none is open.
        /// </summary>
        public void CloseChildWindow()
        {
            if (_openWindows.Count == 0)
            {
                return;
            }
            var window = _openWindows.Pop();
            window.Content = null;
            window.Close();
        }
    }
}
