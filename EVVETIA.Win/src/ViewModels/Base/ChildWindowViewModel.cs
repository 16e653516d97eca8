/*
 * Serves as a view model for child windows shown through a single shared host and carries their
 * title and read-only state. A parent shows a child by subscribing to the child's close event,
 * binding the view to it and passing the view to the host. Closing a child raises that event,
 * which runs the parent's own close handler, so a close passes up the chain and the host is asked
 * to close at each level.
 */
using EVVETIA.Win.Commands;
using System;
using System.Windows;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Base
{
    public class ChildWindowViewModel : ViewModelBase
    {
        #region Variables

        private DelegateCommand _closeChildWindowCommand;
        private string _childWindowTitle;
        private bool _isReadOnly;

        #endregion
        #region Properties

        /// <summary>
        /// Child Window Title
        /// </summary>
        public string ChildWindowTitle
        {
            get { return _childWindowTitle; }
            set
            {
                _childWindowTitle = value;
                OnPropertyChanged("ChildWindowTitle");
            }
        }
        /// <summary>
        /// Is readonly
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// Returns whether 'Add' button should be visible for the selected user.
        /// </summary>
        public Visibility ShowAddButton
        {
            // Computed from _isReadOnly on each read: a read-only model gives Hidden, any other
            // gives Visible.
            get
            {
                Visibility visibility = Visibility.Hidden;
                if (!_isReadOnly)
                    visibility = Visibility.Visible;
                return visibility;
            }
        }

        #endregion

        #region Constructor

        public ChildWindowViewModel()
        {

        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Close Child Window Command.
        /// </summary>
        public ICommand CloseChildWindowCommand
        {
            get
            {
                // Built once on first read and reused afterwards.
                if (_closeChildWindowCommand == null)
                {
                    _closeChildWindowCommand = new DelegateCommand(CloseChildWindow);
                }
                return _closeChildWindowCommand;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the closing model, or null when closed through the command.
        /// </summary>
        public event Action<object> WindowClosed;

        #endregion
        #region Functions
        /// <summary>
        /// Show Child Window
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="view"></param>
        public void OnShowChildWindow(ChildWindowViewModel viewModel, BaseUserControl view)
        {
            // The handler is never removed; showing the same child model again adds a second one,
            // so its close would then run this handler twice.
            viewModel.WindowClosed += OnChildWindowClosed;
            view.DataContext = viewModel;
            ChildWindowBase.Instance.ShowChildWindow(view);
        }

        /// <summary>
        /// Close Child Window
        /// </summary>
        public void OnChildWindowClosed(object model)
        {
            WindowClosed?.Invoke(model);

            // Listeners run before the host closes the window, and each level of nested child
            // models calls the host's close in turn.
            ChildWindowBase.Instance.CloseChildWindow();
        }
        /// <summary>
        /// Close Child Window
        /// </summary>
        private void CloseChildWindow()
        {
            // The command passes no model, so listeners receive null.
            OnChildWindowClosed(null);
        }
        #endregion
    }

}
