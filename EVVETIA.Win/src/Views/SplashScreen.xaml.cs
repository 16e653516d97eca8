/*
 * Shows a splash window with the entry assembly's version and, once its storyboard completes,
 * opens a Login window bound to a new LoginViewModel and closes itself. The view model's
 * RequestClose event closes that Login window.
 */
using System.Windows;
using System.Windows.Input;
using EVVETIA.Win.ViewModels;

namespace EVVETIA.Win.Views
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
            {
                Cursor = Cursors.Wait;
                InitializeComponent();
                Cursor = Cursors.Arrow;
            
            // If the assembly name has no version, the text reads just "Version ".
            txtversion.Text = "Version " + (System.Reflection.Assembly.GetEntryAssembly().GetName().Version)?.ToString();
            }



        private void Storyboard_Completed(object sender, System.EventArgs e)
            {
            Cursor = Cursors.Wait;
                
                // The Login window is created and shown before this splash window closes.
                ShowMainView();

                Close();
              Cursor = Cursors.Arrow;
            }

        private void ShowMainView()
            {

            var mainWindow = new Login();

            LoginViewModel mainViewModel = new LoginViewModel();
            // Unsubscribes itself before closing the window, so only the first RequestClose raise
            // reaches it.
            void handler(object a,System.EventArgs c)
            {
                mainViewModel.RequestClose -= handler;
                mainWindow.Close();
                
            };

            mainViewModel.RequestClose += handler;
                
                mainWindow.DataContext = mainViewModel;
             
                mainWindow.Show();
            }
        }
}
