using System.ComponentModel;

namespace EVVETIA.Win.ViewModels.Base
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged so bindings refresh.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the bindings that the named property changed; an empty name means all of them.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
