/*
 * Filters and tidies what the user types into the dental chart's number boxes. In settings mode
 * (IsDentalChartSettings true), a box whose watermark content name contains "one", or whose border
 * is opaque red, takes only unsigned values. Every other box takes signed values, and its sign is
 * kept at the front. Outside settings mode, every box follows the unsigned rules. txt_LostFocus
 * finishes signed values when the box loses focus, txt_KeyUp moves focus on Enter, and the input
 * and key handlers both set the shared "IsSaveChanged" application property to true.
 */
namespace EVVETIA.Win.Views.Partial.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using EVVETIA.Win.BusinessLogic;
    using EVVETIA.Win.ViewModels;
    using EVVETIA.Win.ViewModels.Base;
    using EVVETIA.Win.ViewModels.Base.Interface;
    using BusinessObjects;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Interaction logic for _AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        /// <summary>
        /// validations for add edit
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void txt1_PreviewTextInput(object sender, TextCompositionEventArgs e)
          {

            // This is matched only against e.Text, the newly typed text, not the box's whole
            // content. A single typed character passes only when it is a digit, so "." or ","
            // typed after digits is rejected.
            Regex regex = new Regex("^[0-9]([.,][0-9]{1,3})?$");
            // Properties.Add throws if the key already exists, so the old entry is removed first.
            // Together the two calls mark the form as having unsaved changes.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
            if (this.IsDentalChartSettings == true)
            {

                // The unsigned rules apply when the watermark element's name contains "one" or the
                // border is exactly opaque red. The casts assume the sender is a
                // RadWatermarkTextBox whose WatermarkContent is a FrameworkElement; any other
                // sender throws InvalidCastException.
                if (((System.Windows.FrameworkElement)((Telerik.Windows.Controls.RadWatermarkTextBox)sender).WatermarkContent).Name.Contains("one") || ((System.Windows.Controls.TextBox)sender).BorderBrush.ToString() =="#FFFF0000")
                {
                    // An empty box may start with ".", which is the only way a fraction can begin
                    // in this branch.
                    if (e.Text == "." && ((System.Windows.Controls.TextBox)sender).Text == "")
                    {
                        e.Handled = false;
                        return;
                    }

                    // After a lone "." only "5" is accepted, so ".5" is the one fractional value
                    // this branch allows.
                    if (((System.Windows.Controls.TextBox)sender).Text == "." && e.Text == "5")
                    {
                        e.Handled = false;
                        return;
                    }

                    // Once the text starts with ".", no further input is accepted; for example,
                    // ".5" cannot grow to ".55".
                    if (((System.Windows.Controls.TextBox)sender).Text.StartsWith("."))
                    {
                        e.Handled = true;
                        return;
                    }

                    TextBox txt = (TextBox)sender;
                    bool validInput = regex.IsMatch(e.Text);
                    // Setting Handled to true cancels the keystroke. A digit is let through here
                    // with no length limit.
                    e.Handled = !validInput;
                    this.rcbDentitionType.Focus();
                    txt.Focus();
                }
                else
                {
                    // The signed mask accepts one digit or sign, optionally followed by "." or ","
                    // and one to three digits or signs. Like the regex above, it is applied only
                    // to e.Text.
                    Regex PosNegMask = new Regex("^[0-9-+]([.,][0-9-+]{1,3})?$");

                    // An empty box may start with ".", "+" or "-".
                    if (e.Text == "." && ((System.Windows.Controls.TextBox)sender).Text == "" || e.Text == "+" && ((System.Windows.Controls.TextBox)sender).Text == "" || e.Text == "-" && ((System.Windows.Controls.TextBox)sender).Text == "")
                    {
                        e.Handled = false;
                        return;
                    }




                    // These are fixed steps toward "+5", "-5", ".5", "+.5" and "-.5": "5" after
                    // ".", "+", "-", "+." or "-.", and "." after a lone sign.
                    if (((System.Windows.Controls.TextBox)sender).Text == "." && e.Text == "5" || ((System.Windows.Controls.TextBox)sender).Text == "+" && (e.Text == "5" || e.Text == ".") || ((System.Windows.Controls.TextBox)sender).Text == "-" &&( e.Text == "5" || e.Text == ".")|| ((System.Windows.Controls.TextBox)sender).Text == "+." && e.Text == "5"|| ((System.Windows.Controls.TextBox)sender).Text == "-." && e.Text == "5")
                    {
                        e.Handled = false;
                        return;
                    }
                    // Text that holds a point accepts no more digits. Only a sign can still be
                    // typed, and it replaces any existing sign.
                    if (((System.Windows.Controls.TextBox)sender).Text.Contains("."))
                    {
                        TextBox txt = (TextBox)sender;
                        if (e.Text == "+" || e.Text == "-")
                        {
                            // Example: with text "-.5" and the caret at the end, typing "+" gives
                            // "-.5+", which is stripped to ".5" and then prefixed to "+.5".
                            string text2 = txt.Text.Insert(txt.CaretIndex, e.Text);

                            text2 = text2.Replace("+", "");
                            text2 = text2.Replace("-", "");
                            text2 = e.Text + text2;
                            ((System.Windows.Controls.TextBox)sender).Text.Insert(txt.CaretIndex, e.Text.Replace(e.Text, string.Empty));
                            ((System.Windows.Controls.TextBox)sender).Text = string.Empty;
                            ((System.Windows.Controls.TextBox)sender).Text = text2;
                            // The new text is written to Text directly and the keystroke is
                            // cancelled, so the caret has to be moved to the end by hand.
                            txt.Select(txt.Text.Length, 0);
                            txt.SelectionStart = txt.Text.Length;
                            txt.CaretIndex = txt.Text.Length;
                            e.Handled = true;
                            return;
                        }
                        e.Handled = true;
                        return;
                    }

                    TextBox txt2 = (TextBox)sender;

                    // xMax stays 0 when the box is empty or the combined text holds a sign, point,
                    // "_" or "=". Those cases skip the 99 limit below.
                    int xMax = 0;
                    
                    if (!string.IsNullOrEmpty(txt2.Text))
                    {
                        string xCoordinate=string.Empty;

                        xCoordinate = txt2.Text.Trim();

                        if (!string.IsNullOrEmpty(e.Text))
                        {
                            // The typed text is appended rather than inserted at the caret, so the
                            // limit checks the value as if the text were typed at the end.
                            xCoordinate = xCoordinate + e.Text;
                        }
                        if(! string.IsNullOrEmpty(xCoordinate) && !xCoordinate.Contains("+") && !xCoordinate.Contains("-") && !xCoordinate.Contains(".") && !xCoordinate.Contains("_") && !xCoordinate.Contains("="))
                        {
                            try
                            {
                                // Convert.ToInt32 throws on text that is not a whole number or is
                                // outside the Int32 range; the catch turns that into 0, so this
                                // check does not block the keystroke.
                                xMax = Convert.ToInt32(xCoordinate.Trim());
                            }
                            catch(Exception)
                            {
                                xMax = 0;
                            }
                        }
                       
                        
                    }
                    
                    // Example: "99" plus "1" gives 991 and is refused, while "9" plus "9" gives 99
                    // and is accepted.
                    if (xMax > 99)
                    {

                        e.Handled = true;
                        return;
                    }
                    else
                    {

                        string caretIndexData = txt2.Text.Insert(txt2.CaretIndex, e.Text);

                        if (caretIndexData.Length > 1)
                        {
                            string posData = caretIndexData.Substring(0, 1);
                            // posData is the first character of the would-be text and negData the
                            // last. When the last character is a sign, it is moved to the front.
                            string negData = caretIndexData.Substring(caretIndexData.Length-1);
                            if (negData == "+" || negData == "-")
                            {
                                if (posData == "+" || posData == "-")
                                {
                                    // Example: "-12" with "+" typed at the end gives "-12+".
                                    // Replace turns every "-" into "+", giving "+12+", and the
                                    // trailing sign is dropped below, leaving "+12".
                                    caretIndexData = caretIndexData.Replace(posData, negData);
                                }
                                else
                                {
                                    // Example: "12" with "-" typed at the end becomes "-12-" and
                                    // then "-12".
                                    caretIndexData= negData+ caretIndexData;
                                }

                                caretIndexData = caretIndexData.Remove(caretIndexData.Length - 1);


                                // Results longer than three characters are cut to the first three;
                                // for example, "+999" becomes "+99".
                                if(caretIndexData.Length> 3)
                                {
                                    txt2.Text.Insert(txt2.CaretIndex, e.Text.Replace(e.Text, string.Empty));
                                    txt2.Text = string.Empty;
                                    caretIndexData = caretIndexData.Substring(0, 3);
                                    txt2.Text = caretIndexData;
                                    txt2.Select(txt2.Text.Length, 0);
                                    txt2.SelectionStart = txt2.Text.Length;
                                    txt2.CaretIndex = txt2.Text.Length;
                                    e.Handled = true;
                                    return;
                                }
                                else {
                                    txt2.Text.Insert(txt2.CaretIndex, e.Text.Replace(e.Text, string.Empty));
                                    var caretIndexStart = txt2.CaretIndex;
                                    txt2.Text = string.Empty;
                                    txt2.Text = caretIndexData;
                                    txt2.Select(txt2.Text.Length, 0);
                                    txt2.SelectionStart = txt2.Text.Length;
                                    txt2.CaretIndex = txt2.Text.Length;
                                    e.Handled = true;
                                    return;
                                }
                                
                            }

                            // A sign typed anywhere else also replaces every existing sign and
                            // goes to the front. For example, "12" with "-" typed at index 1 gives
                            // "1-2", which becomes "-12".
                            if (e.Text == "+" || e.Text == "-")
                            {
                                caretIndexData = caretIndexData.Replace("+", "");
                                caretIndexData = caretIndexData.Replace("-", "");
                                caretIndexData = e.Text + caretIndexData;
                                txt2.Text.Insert(txt2.CaretIndex, e.Text.Replace(e.Text, string.Empty));
                                txt2.Text = string.Empty;
                                txt2.Text = caretIndexData;
                                txt2.Select(txt2.Text.Length, 0);
                                txt2.SelectionStart = txt2.Text.Length;
                                txt2.CaretIndex = txt2.Text.Length;
                                e.Handled = true;
                                return;
                            }

                            // Any other keystroke is accepted when it matches the signed mask.
                            // Text that already holds a sign gets no digit limit here, because
                            // xMax stayed 0.
                            e.Handled = !PosNegMask.IsMatch(e.Text);
                            return;
                        }
                        
                        e.Handled = !PosNegMask.IsMatch(e.Text);
                        return;
                    }

                }

            }
            else
        {
            // Outside settings mode, every box follows the same unsigned rules as the first
            // settings branch.
            if (e.Text == "." && ((System.Windows.Controls.TextBox)sender).Text == "")
            {
                e.Handled = false;
                return;
            }

            if (((System.Windows.Controls.TextBox)sender).Text == "." && e.Text == "5")
            {
                e.Handled = false;
                return;
            }

            if (((System.Windows.Controls.TextBox)sender).Text.StartsWith("."))
            {
                e.Handled = true;
                return;
            }

            

            TextBox txt = (TextBox)sender;

            bool validInput = regex.IsMatch(e.Text);
            e.Handled = !validInput;
            this.rcbDentitionType.Focus();
            txt.Focus();
        }


          }

        /// <summary>
        /// tooth coordinates textbox got focus
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
      private void txt110two_GotFocus(object sender, RoutedEventArgs e)
      {
        string txcCordinates = string.Empty;
      }

      /// <summary>
      /// when losefocus
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void txt_LostFocus(object sender, RoutedEventArgs e)
      {
        TextBox txt = (TextBox)sender;
        // Only signed boxes in settings mode are finished here. This test uses the box's own Name,
        // whereas the keystroke handler tests the watermark content's name.
        if (this.IsDentalChartSettings == true)
        {
          if (!txt.Name.Contains("one") && ((System.Windows.Controls.TextBox)sender).BorderBrush.ToString() != "#FFFF0000" && txt.Text.Length > 0)
          {
            // A value without a leading sign or zero gets "-" by default, so "12" becomes "-12"
            // and ".5" becomes "-.5". Values such as "0" and "05" are left unsigned.
            if(!txt.Text.StartsWith("+")&& !txt.Text.StartsWith("-") && !txt.Text.StartsWith("0"))
            {
              txt.Text = "-" + txt.Text;
              this.rcbDentitionType.Focus();
              txt.Focus();
            }
            // Sign-only and signed-zero leftovers collapse to "0". The typing rules can leave "+."
            // or "-." behind, because they accept a point after a lone sign.
            if (txt.Text == "-0" || txt.Text == "+0" || txt.Text == "+." || txt.Text == "-.")
            {
              txt.Text = "0";
              this.rcbDentitionType.Focus();
              txt.Focus();
            }

          }
        }

      }

      /// <summary>
      /// key up for next tb navigaation
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void txt_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
      {
          // Every released key, including navigation keys, marks the form as changed.
          Application.Current.Properties.Remove("IsSaveChanged");
          Application.Current.Properties.Add("IsSaveChanged", true);
          TextBox txt = (TextBox)sender;
        if (e.Key == Key.Return)
        {
            if (this.IsDentalChartSettings == true)
            {
                // In settings mode, Enter moves focus only for unsigned boxes. The same cast
                // assumptions hold as in txt1_PreviewTextInput.
                if (((System.Windows.FrameworkElement)((Telerik.Windows.Controls.RadWatermarkTextBox)sender).WatermarkContent).Name.Contains("one"))
                {
                    // Focus visits btnSave and then returns to the same box.
                    this.btnSave.Focus();
                    txt.Focus();
                }
            }
           else
            {
                this.btnSave.Focus();
                txt.Focus();
            }
        }
        else if (txt.Text != null)
        {
            // Outside settings mode, every other released key also sends focus to btnSave and back
            // to the box.
            if (this.IsDentalChartSettings == false)
            {
                this.btnSave.Focus();
                txt.Focus();

            }
            // Tab selects the sender box's whole text, so the next typed character replaces it.
            if (e.Key == Key.Tab)
            {
                txt.SelectAll();
            }
        }
      }
    }
}
