/*
 * Subscribes the new-patient view's controls to the class's handler methods, so clicks, keys and
 * drop-down closes reach the code that reacts to them.
 */
using System.Windows;
using System.Windows.Input;

namespace EVVETIA.Win.Views.Partial.Patient
{
  public partial class _NewPatient
  {
    /// <summary>
    /// Each += adds one more delegate, so calling this twice makes every handler run twice per
    /// event; it should run once.
    /// </summary>
    private void ConnectEvents() {
      this.MouseUp += new MouseButtonEventHandler(this.Window_MouseUp);
      this.rcbClient.DropDownClosed += new System.EventHandler(this.DropDownClosed);
      this.rcbClient.MouseUp += new MouseButtonEventHandler(this.RadComboBox_MouseUp);
      // PreviewKeyDown tunnels, so this handler sees keys before the combo box acts on them.
      this.rcbClient.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.rcbClient_PreviewKeyDown);
      this.rcbClient.KeyUp += new System.Windows.Input.KeyEventHandler(this.rcb_KeyUp);
      this.btnCanine.Click += new RoutedEventHandler(this.btnCanine_Click);
      this.btnFeline.Click += new RoutedEventHandler(this.btnFeline_Click);
      this.txtDOB.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.txtDOB_PreviewKeyDown);
      // The date box reuses the date-of-birth key handler, so both fields treat keys the same way.
      this.txtDate.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.txtDOB_PreviewKeyDown);
      this.btnMale.Click += new RoutedEventHandler(this.btnMale_Click);
      this.btnMaleNeutered.Click += new RoutedEventHandler(this.btnMaleNeutered_Click);
      this.btnFemale.Click += new RoutedEventHandler(this.btnFemale_Click);
      this.btnFemaleSpayed.Click += new RoutedEventHandler(this.btnFemaleSpayed_Click);
      this.rcbReferral.KeyUp += new System.Windows.Input.KeyEventHandler(this.ref_KeyUp);
      this.rcDefaultVet.KeyUp += new System.Windows.Input.KeyEventHandler(this.rcDefaultVet_KeyUp);
      // Both Checked and Unchecked are hooked, so the alert setting follows the box in either
      // direction.
      this.chkDisplayAlert.Checked += new RoutedEventHandler(this.chkDisplayAlert_Checked);
      this.chkDisplayAlert.Unchecked += new RoutedEventHandler(this.chkDisplayAlert_Unchecked);
    }
  }
}
