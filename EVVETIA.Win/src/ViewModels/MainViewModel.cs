using System;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// View model of the main window (Views/Main) and of its home page: a MainViewModel shown in
    /// the content area (AppHelper.LoadView(new MainViewModel())) is the home page. The commands
    /// that open the screens are in MainViewModel.Commands.cs and MainViewModel.Screens.cs.
    /// </summary>
    public partial class MainViewModel : GenericFormViewModel
    {
        private GenericFormViewModel _currentForm;

        /// <summary>
        /// Asks the window that shows the view model to close; that window subscribes
        /// (Login.ShowMainView), and nothing in the program raises it.
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// The form shown in the content area when the window opens or returns home: a
        /// GenericViewModel, the empty home page.
        /// </summary>
        public GenericFormViewModel CurrentForm
        {
            get { return _currentForm; }
            set
            {
                _currentForm = value;
                OnPropertyChanged("CurrentForm");
            }
        }

        /// <summary>
        /// Sets the home page up again (the footer's Home button): an empty form in the content
        /// area, and no page title.
        /// </summary>
        public void ConfigureApplication()
        {
            CurrentForm = new GenericViewModel();
            AppHelper.LoadView(CurrentForm);
            AppHelper.SetPageHeader(string.Empty);
        }
    }
}
