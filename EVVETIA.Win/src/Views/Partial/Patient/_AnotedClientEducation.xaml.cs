/*
 * WPF user control whose DataContext is an EducationViewModel built with the control itself; it
 * sizes the tile panel from a stored or screen height and implements the view calls that focus
 * search and show messages.
 */
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Patient;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
namespace EVVETIA.Win.Views.Partial.Patient
{
    public partial class _AnotedClientEducation: BaseUserControl,IGenericView
    {
        public _AnotedClientEducation()
        {
            InitializeComponent();
            DataContext = new EducationViewModel(this);

            // A stored currentHeight takes precedence; otherwise the primary screen's working area
            // is used, so a 1040-pixel working area gives a 650-pixel panel.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 390;
            }
            else
            {
                var height = Screen.PrimaryScreen.WorkingArea.Height - 390;
                wpTile.Height = height;
            }
        }
      
        #region Interface method
        public void Display(object context)
        {
            // The context argument is ignored; only the search box gets focus.
            SearchAutoCompleteBox.Focus();
        }

        public void ShowMessage(string message)
        {
            System.Windows.MessageBox.Show(message);
        }

        #endregion Interface method
    }
}
