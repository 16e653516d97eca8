/*
 * Code-behind for a dental chart user control: it creates its view model and hands each text box
 * event to it, filtering some events first.
 */
using EVVETIA.Win.Classes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        public _AddDentalChart()
        {
            InitializeComponent();
            // Every handler below calls into CurrentView, so it must be assigned here before any
            // input event can fire.
            CurrentView = new AddDentalChartViewModel();

        }

        private void txt1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            CurrentView.RmdernXray_Txt_PreviewTextInput(sender, e);
        }

        private void txt_KeyUp(object sender, KeyEventArgs e)
        {
            // Compares the key's name as lowercase text, so only the Delete key reaches the
            // remover.
            if (e.Key.ToString().Trim().ToLower() == "delete")
            {
                CurrentView.Txt_TextRemover(sender, e);
            }
        }

        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            // Assumes the sender is a RadWatermarkTextBox and forwards the event only when the box
            // was left empty.
            if (((RadWatermarkTextBox)sender).Text.Length == 0)
                CurrentView.Txt_LostFocus(sender, e);
        }

        private void txt110two_GotFocus(object sender, RoutedEventArgs e)
        {
            CurrentView.Txt110two_GotFocus(sender, e);
        }
    }
}
