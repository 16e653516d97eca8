/*
 * Exposes a dental chart save command on top of the shared form view model base, creating the
 * command on first access and routing it to the private save handler.
 */
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using System.Windows;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    public class DentalChartViewModel : GenericFormViewModel
    {
        private DelegateCommand _saveDentalChartCommand;
        public DentalChartViewModel()
        {
        }

        #region Commands & Methods

        public ICommand SaveDentalChartCommand
        {
            get
            {
                // Built on the first read and then kept in the field, so later reads return that
                // same command instance.
                if (_saveDentalChartCommand == null)
                {
                    _saveDentalChartCommand = new DelegateCommand(SaveDentalChart);
                }
                return _saveDentalChartCommand;
            }
        }

        private void SaveDentalChart()
        {
        }

        #endregion
    }
}
