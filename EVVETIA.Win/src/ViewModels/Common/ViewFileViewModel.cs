/*
 * Shows the current form data when its view loads, and on Back reloads the view model stored in
 * the SourceViewModel of the command parameter. Each command is built on first access and then
 * cached.
 */
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.ViewModels.Common
{
    public class ViewFileViewModel : GenericFormViewModel
    {
        private DelegateCommand _loadedCommand;
        private DelegateCommand<object> _backCommand;
        /// <summary>
        /// Must be set on the instance passed to BackCommand, or Back does nothing.
        /// </summary>
        public GenericFormViewModel SourceViewModel { get; set; }
        public ViewFileViewModel()
        {

        }

        public ViewFileViewModel(IGenericView view) : base(view)
        {
        }

        public DelegateCommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(this.ViewLoaded)); }
        }

        public DelegateCommand<object> BackCommand
        {
            get
            {
                // The can-execute predicate returns true, so Back is never disabled.
                return _backCommand ?? (_backCommand = new DelegateCommand<object>(this.Back, c => true));
            }
        }

        void ViewLoaded()
        {
            // If View is null, no data is shown.
            View?.Display(AppHelper.GetFormData());
        }
        
        void Back(object context)
        {
            // A null parameter, or one of any other type, makes the cast yield null and skips
            // navigation.
            var source = context as ViewFileViewModel;
            if (source != null && source.SourceViewModel != null)
            {
                AppHelper.LoadView(source.SourceViewModel);
            }
        }
    }
}
