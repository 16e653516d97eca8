/*
 * Reconfigures the dental chart form when the user switches tabs of a RadTabControl.
 * SelectionChanged shows a loader and hands a UI delegate to DoGenericWork together with OnError.
 * When the internet check passes and the sender is a RadTabControl, the delegate uses several
 * inputs to decide row heights, control visibility, label margins, border colors and which tooth
 * combo boxes are enabled: the selected index, the chart date, the current user's research
 * settings, the species and dentition type, and the view model flags IsPALBR, IsGBIBR, IsCH,
 * IsWorstPDScore, IsRADtaken and IsDentalChartSettings. It may also drop an entry from
 * ListUpperGrid and rebind the four jaw grids. It then walks the text boxes and text blocks of
 * those grids by position, recoloring and labeling the later ones with M/D text and Mesial/Distal
 * tooltips, and finishes by calling CommonResource.RemoveCursor and HideChildFormLoader.
 */
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Chart;

using BusinessObjects;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using DataTable = System.Data.DataTable;
using TextBox = System.Windows.Controls.TextBox;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {

        /// <summary>
        /// Handles a tab selection change. Despite its name, the parameter is expected to be the
        /// RadTabControl itself. Any other object makes the cast yield null, and then only the
        /// cursor and loader calls run.
        /// </summary>
        private void SelectionChanged(object searchText)
        {
            // The matching HideChildFormLoader calls are at the end of the second delegate, on
            // both the online and offline paths.
            ShowChildFormLoader();
            // DoGenericWork receives an empty first delegate, then the delegate that does all the
            // view work, then OnError as its third argument. Nothing in this method depends on the
            // first delegate.
            DoGenericWork(

                () =>
                {
                },
                () =>
                {


                    // Every change to the view is gated on this check. When it fails, the chart is
                    // left as it was and CommonResource.NoInternetConnection is called instead.
                    if (AppNetworkListUser.IsInternetAvailable())
                    {
                        // The wait cursor is set before the type checks, so it is applied even
                        // when the sender is not a RadTabControl. CommonResource.RemoveCursor is
                        // still called afterwards on that path.
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                        // The as-cast returns null rather than throwing for a non-tab sender, and
                        // the null check below relies on that.
                        var tab = searchText as RadTabControl;
                        // Every later step dereferences DentalChart without a check, so whenever
                        // tab is non-null the View must be an _AddDentalChart.
                        var DentalChart = View as _AddDentalChart;
                        if (tab != null)
                        {
                            // Index 0, and -1 when nothing is selected, skip all the layout work
                            // and fall to the final else. That branch only collapses the crown
                            // height row and the RAD controls.
                            if (tab.SelectedIndex > 0)
                            {
                                // Shifts the PD score and RAD labels per tab. Indexes 1 and 3 use
                                // left margins 77 and 87, and any other index above 0 uses 97 and
                                // 142. For example, selecting tab 2 places lblPDScore at 97 and
                                // lblRADtaken at 142, with the same top 8, right 5 and bottom 0 in
                                // every case.
                                if (tab.SelectedIndex == 1 || tab.SelectedIndex == 3)
                                {
                                    // Tabs 1 and 3 share the narrower pair of left margins.
                                    DentalChart.lblPDScore.Margin = new Thickness(77, 8, 5, 0);
                                    DentalChart.lblRADtaken.Margin = new Thickness(87, 8, 5, 0);
                                }
                                else
                                {
                                    // Index 2, and any index of 4 or above, uses the wider pair.
                                    DentalChart.lblPDScore.Margin = new Thickness(97, 8, 5, 0);
                                    DentalChart.lblRADtaken.Margin = new Thickness(142, 8, 5, 0);
                                }

                                DateTime CurrentDateValue;
                                // An empty txtChartID maps to Guid.Empty. A non-empty value must
                                // be a valid GUID string, since the Guid constructor throws
                                // FormatException on anything else.
                                var ChartID = string.IsNullOrEmpty(DentalChart.txtChartID.Text) ? Guid.Empty : new Guid(DentalChart.txtChartID.Text);
                                // A non-empty chart ID picks the creation date field; otherwise
                                // the current date field is used. The chosen value is what the
                                // research date is compared against below.
                                if (ChartID != Guid.Empty)
                                {
                                    CurrentDateValue = CommonResource.ParseRdrDateTime(DentalChart.txtCreationDate.DateTimeText);
                                }
                                else
                                {
                                    CurrentDateValue = CommonResource.ParseRdrDateTime(DentalChart.txtCurrentDate.DateTimeText);
                                }


                                // The research layout applies only when all three conditions hold:
                                // the user is a research user, ResearchDateExist is set, and the
                                // user's ResearchDate is on or before the chosen chart date. A
                                // chart dated before the research date falls to the else branch
                                // and gets the plain layout with all optional rows collapsed.
                                if (currentUser.CurrentUser.IsResearch && ResearchDateExist && currentUser.CurrentUser.ResearchDate <= CurrentDateValue)
                                {
                                    // The list is only considered for trimming when it has at
                                    // least one entry. The inner check then requires more than
                                    // 400.
                                    if (ListUpperGrid != null & ListUpperGrid.Count > 0)
                                    {
                                        // Species is read from the label's Content and dentition
                                        // from the combo box Text. Both must equal "Canine" and
                                        // "Permanent" exactly, since string equality here is
                                        // ordinal and case-sensitive, for the list to be left
                                        // intact.
                                        if (IsPALBR == true && DentalChart.txtSpecies.Content.ToString() == "Canine" && DentalChart.rcbDentitionType.Text.ToString() == "Permanent")
                                        {
                                            // Dont delete item
                                        }
                                        else
                                        {
                                            // Trimming requires more than 400 entries. It removes
                                            // the element at index 4, the fifth entry, and rebinds
                                            // all four jaw grids. For example, with 401 entries
                                            // one call leaves 400, and a later selection change
                                            // would not trim again.
                                            if (ListUpperGrid != null & ListUpperGrid.Count > 400)
                                            {
                                                ListUpperGrid.RemoveAt(4);
                                                // All four grids are rebound after the removal, not
                                                // just the right maxilla.
                                                DentalChart.rgvRightMaxilla.Rebind();
                                                DentalChart.rgvRightMandible.Rebind();
                                                DentalChart.rgvLeftMaxilla.Rebind();
                                                DentalChart.rgvLeftMandible.Rebind();
                                            }
                                        }
                                    }


                                    // When IsGBIBR is true for a canine with permanent dentition,
                                    // the GBI rows in all four jaw quadrants take a star share of
                                    // their grid. Otherwise they are set to zero height.
                                    if (IsGBIBR == true && DentalChart.txtSpecies.Content.ToString() == "Canine" && DentalChart.rcbDentitionType.Text.ToString() == "Permanent")
                                    {
                                        // A star height of 1 lets each GBI row take a proportional
                                        // part of the space left in its grid.
                                        DentalChart.LeftmaxillaRowGBI.Height = new GridLength(1, GridUnitType.Star);
                                        DentalChart.LeftMandibleRowGBI.Height = new GridLength(1, GridUnitType.Star);
                                        DentalChart.RightmaxillaRowGBI.Height = new GridLength(1, GridUnitType.Star);
                                        DentalChart.RightMandibleRowGBI.Height = new GridLength(1, GridUnitType.Star);
                                    }
                                    else
                                    {
                                        // Zero height hides the GBI rows while they stay in the
                                        // grid's row definitions.
                                        DentalChart.LeftmaxillaRowGBI.Height = new GridLength(0);
                                        DentalChart.LeftMandibleRowGBI.Height = new GridLength(0);
                                        DentalChart.RightmaxillaRowGBI.Height = new GridLength(0);
                                        DentalChart.RightMandibleRowGBI.Height = new GridLength(0);
                                    }


                                    // Same pattern for the AL rows, driven by IsPALBR instead. The
                                    // two flags are independent, so either set of rows can show
                                    // without the other.
                                    if (IsPALBR == true && DentalChart.txtSpecies.Content.ToString() == "Canine" && DentalChart.rcbDentitionType.Text.ToString() == "Permanent")
                                    {
                                        DentalChart.LeftmaxillaRowAL.Height = new GridLength(1, GridUnitType.Star);
                                        DentalChart.LeftMandibleRowAL.Height = new GridLength(1, GridUnitType.Star);
                                        DentalChart.RightmaxillaRowAL.Height = new GridLength(1, GridUnitType.Star);
                                        DentalChart.RightMandibleRowAL.Height = new GridLength(1, GridUnitType.Star);
                                    }
                                    else
                                    {
                                        DentalChart.LeftmaxillaRowAL.Height = new GridLength(0);
                                        DentalChart.LeftMandibleRowAL.Height = new GridLength(0);
                                        DentalChart.RightmaxillaRowAL.Height = new GridLength(0);
                                        DentalChart.RightMandibleRowAL.Height = new GridLength(0);
                                    }

                                    // Crown height, worst PD score and RAD controls appear only
                                    // for canine permanent dentition. Any other species or
                                    // dentition collapses all of them in the else branch, whatever
                                    // the three flags say.
                                    if (DentalChart.txtSpecies.Content.ToString() == "Canine" && DentalChart.rcbDentitionType.Text.ToString() == "Permanent")
                                    {
                                        // With all three flags on, everything in the IsCHrow area
                                        // is shown in one step; the else branch handles each flag
                                        // separately.
                                        if (IsCH == true && IsWorstPDScore == true && IsRADtaken == true)
                                        {
                                            DentalChart.IsCHrow.Height = new GridLength(1, GridUnitType.Star);
                                            DentalChart.wrpCrownHeight.Visibility = System.Windows.Visibility.Visible;
                                            DentalChart.rcbPDScore.Visibility = System.Windows.Visibility.Visible;
                                            DentalChart.lblPDScore.Visibility = System.Windows.Visibility.Visible;
                                            DentalChart.lblcrownHeight.Visibility = System.Windows.Visibility.Visible;
                                            DentalChart.lblcrownHeightmm.Visibility = System.Windows.Visibility.Visible;
                                            DentalChart.txtCrownHeight.Visibility = System.Windows.Visibility.Visible;
                                            DentalChart.lblRADtaken.Visibility = Visibility.Visible;
                                            DentalChart.chkRADtaken.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            // From here each flag sets its own controls. IsCHrow
                                            // gets a star height whenever any of IsCH,
                                            // IsWorstPDScore or IsRADtaken is true, and zero only
                                            // when all three are false. For example, IsCH false,
                                            // IsWorstPDScore true and IsRADtaken false leave the
                                            // row and wrapper visible with the PD score shown,
                                            // while the crown height text box and the RAD controls
                                            // are collapsed.
                                            if (IsCH == true)
                                            {
                                                DentalChart.IsCHrow.Height = new GridLength(1, GridUnitType.Star);
                                                DentalChart.wrpCrownHeight.Visibility = Visibility.Visible;
                                                DentalChart.lblcrownHeight.Visibility = Visibility.Visible;
                                                DentalChart.lblcrownHeightmm.Visibility = Visibility.Visible;
                                                DentalChart.txtCrownHeight.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                // Only the crown height label, unit label and text
                                                // box are collapsed here. The row and wrapper are
                                                // left alone because the PD score branch can also
                                                // make them visible.
                                                DentalChart.lblcrownHeight.Visibility = Visibility.Collapsed;
                                                DentalChart.lblcrownHeightmm.Visibility = Visibility.Collapsed;
                                                DentalChart.txtCrownHeight.Visibility = Visibility.Collapsed;
                                            }

                                            // The worst PD score flag also opens the IsCHrow row
                                            // and the wrapper, so the PD combo box can appear
                                            // without any crown height input.
                                            if (IsWorstPDScore == true)
                                            {
                                                DentalChart.IsCHrow.Height = new GridLength(1, GridUnitType.Star);
                                                DentalChart.wrpCrownHeight.Visibility = System.Windows.Visibility.Visible;
                                                DentalChart.lblPDScore.Visibility = System.Windows.Visibility.Visible;
                                                DentalChart.rcbPDScore.Visibility = System.Windows.Visibility.Visible;
                                            }
                                            else
                                            {
                                                DentalChart.lblPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                                DentalChart.rcbPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                            }

                                            // This full collapse runs before the RAD check, so it
                                            // applies only when IsRADtaken is false, and the RAD
                                            // block below then keeps those controls collapsed.
                                            if (IsCH == false && IsWorstPDScore == false && IsRADtaken == false)
                                            {
                                                DentalChart.IsCHrow.Height = new GridLength(0);
                                                DentalChart.wrpCrownHeight.Visibility = System.Windows.Visibility.Collapsed;
                                                DentalChart.lblPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                                DentalChart.rcbPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                                DentalChart.lblRADtaken.Visibility = Visibility.Collapsed;
                                                DentalChart.chkRADtaken.Visibility = Visibility.Collapsed;
                                            }
                                            // RAD label and check box visibility is decided here
                                            // regardless of the other two flags, and a true value
                                            // sets the shared row to star height.
                                            if (IsRADtaken == true)
                                            {
                                                DentalChart.IsCHrow.Height = new GridLength(1, GridUnitType.Star);
                                                DentalChart.lblRADtaken.Visibility = Visibility.Visible;
                                                DentalChart.chkRADtaken.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                DentalChart.lblRADtaken.Visibility = Visibility.Collapsed;
                                                DentalChart.chkRADtaken.Visibility = Visibility.Collapsed;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Non-canine or non-permanent charts lose the whole crown
                                        // height, PD score and RAD area.
                                        DentalChart.IsCHrow.Height = new GridLength(0);
                                        DentalChart.wrpCrownHeight.Visibility = System.Windows.Visibility.Collapsed;
                                        DentalChart.lblPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                        DentalChart.rcbPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                        DentalChart.lblRADtaken.Visibility = Visibility.Collapsed;
                                        DentalChart.chkRADtaken.Visibility = Visibility.Collapsed;
                                    }
                                    // BrushConverter parses ARGB hex strings. brBefore resets the
                                    // FE and Mobility combo box borders, and brAfter, opaque
                                    // black, resets their header text. These two instances are
                                    // shared by every control reset in this call, while each red
                                    // brush is a new SolidColorBrush.
                                    BrushConverter bc = new BrushConverter();
                                    Brush brBefore = (Brush)bc.ConvertFrom("#FF898C95");
                                    Brush brAfter = (Brush)bc.ConvertFrom("#FF000000");

                                    // The user settings object is read from the application-wide
                                    // Properties dictionary. The as-cast yields null if the key
                                    // holds another type, and the flags below are read without a
                                    // check, so a UserSetting must already be stored under
                                    // "UserSetting".
                                    var objUser = Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting;
                                    // When FE is set for selected teeth on a canine permanent
                                    // chart, the 18 listed FE combo boxes get red borders and
                                    // become editable, and the four FE header text blocks turn
                                    // red.
                                    if (objUser.IsFESelectedTeeth == true && DentalChart.txtSpecies.Content.ToString() == "Canine" && DentalChart.rcbDentitionType.Text.ToString() == "Permanent")
                                    {
                                        DentalChart.rcbTooth103Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth104Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth107Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth108Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth109Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth203Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth204Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth207Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth208Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth209Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth304Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth307Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth308Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth309Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth404Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth407Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth408Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth409Fe.BorderBrush = new SolidColorBrush(Colors.Red);
                                        // Enabling follows the border change, so in this branch a
                                        // red border and editability go together for all 18 boxes.
                                        DentalChart.rcbTooth103Fe.IsEnabled = true;
                                        DentalChart.rcbTooth104Fe.IsEnabled = true;
                                        DentalChart.rcbTooth107Fe.IsEnabled = true;
                                        DentalChart.rcbTooth108Fe.IsEnabled = true;
                                        DentalChart.rcbTooth109Fe.IsEnabled = true;
                                        DentalChart.rcbTooth203Fe.IsEnabled = true;
                                        DentalChart.rcbTooth204Fe.IsEnabled = true;
                                        DentalChart.rcbTooth207Fe.IsEnabled = true;
                                        DentalChart.rcbTooth208Fe.IsEnabled = true;
                                        DentalChart.rcbTooth209Fe.IsEnabled = true;
                                        DentalChart.rcbTooth304Fe.IsEnabled = true;
                                        DentalChart.rcbTooth307Fe.IsEnabled = true;
                                        DentalChart.rcbTooth308Fe.IsEnabled = true;
                                        DentalChart.rcbTooth309Fe.IsEnabled = true;
                                        DentalChart.rcbTooth404Fe.IsEnabled = true;
                                        DentalChart.rcbTooth407Fe.IsEnabled = true;
                                        DentalChart.rcbTooth408Fe.IsEnabled = true;
                                        DentalChart.rcbTooth409Fe.IsEnabled = true;
                                        DentalChart.tbkFE.Foreground = new SolidColorBrush(Colors.Red);
                                        DentalChart.tbkFE1.Foreground = new SolidColorBrush(Colors.Red);
                                        DentalChart.tbkFE2.Foreground = new SolidColorBrush(Colors.Red);
                                        DentalChart.tbkFE3.Foreground = new SolidColorBrush(Colors.Red);
                                    }
                                    else
                                    {
                                        // Otherwise the FE headers return to brAfter and the combo
                                        // boxes to the brBefore border, and all 18 are disabled so
                                        // no FE value can be entered.
                                        DentalChart.tbkFE.Foreground = brAfter;
                                        DentalChart.tbkFE1.Foreground = brAfter;
                                        DentalChart.tbkFE2.Foreground = brAfter;
                                        DentalChart.tbkFE3.Foreground = brAfter;
                                        DentalChart.rcbTooth103Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth104Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth107Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth108Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth109Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth203Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth204Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth207Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth208Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth209Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth304Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth307Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth308Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth309Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth404Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth407Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth408Fe.BorderBrush = brBefore;
                                        DentalChart.rcbTooth409Fe.BorderBrush = brBefore;
                                        // Disabling here pairs with the brBefore border set just
                                        // above.
                                        DentalChart.rcbTooth103Fe.IsEnabled = false;
                                        DentalChart.rcbTooth104Fe.IsEnabled = false;
                                        DentalChart.rcbTooth107Fe.IsEnabled = false;
                                        DentalChart.rcbTooth108Fe.IsEnabled = false;
                                        DentalChart.rcbTooth109Fe.IsEnabled = false;
                                        DentalChart.rcbTooth203Fe.IsEnabled = false;
                                        DentalChart.rcbTooth204Fe.IsEnabled = false;
                                        DentalChart.rcbTooth207Fe.IsEnabled = false;
                                        DentalChart.rcbTooth208Fe.IsEnabled = false;
                                        DentalChart.rcbTooth209Fe.IsEnabled = false;
                                        DentalChart.rcbTooth304Fe.IsEnabled = false;
                                        DentalChart.rcbTooth307Fe.IsEnabled = false;
                                        DentalChart.rcbTooth308Fe.IsEnabled = false;
                                        DentalChart.rcbTooth309Fe.IsEnabled = false;
                                        DentalChart.rcbTooth404Fe.IsEnabled = false;
                                        DentalChart.rcbTooth407Fe.IsEnabled = false;
                                        DentalChart.rcbTooth408Fe.IsEnabled = false;
                                        DentalChart.rcbTooth409Fe.IsEnabled = false;
                                    }

                                    //Mobility
                                    if (objUser.IsMobilitySelectedTeeth == true && DentalChart.txtSpecies.Content.ToString() == "Canine" && DentalChart.rcbDentitionType.Text.ToString() == "Permanent")
                                    {
                                        // The Mobility block mirrors the FE block for the same 18
                                        // tooth positions but is driven by
                                        // IsMobilitySelectedTeeth. The two settings are read
                                        // independently, so either, both or neither set can be
                                        // active.
                                        DentalChart.rcbTooth103Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth104Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth107Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth108Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth109Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth203Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth204Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth207Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth208Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth209Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth304Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth307Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth308Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth309Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth404Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth407Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth408Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth409Mobility.BorderBrush = new SolidColorBrush(Colors.Red);
                                        DentalChart.rcbTooth103Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth104Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth107Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth108Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth109Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth203Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth204Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth207Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth208Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth209Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth304Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth307Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth308Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth309Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth404Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth407Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth408Mobility.IsEnabled = true;
                                        DentalChart.rcbTooth409Mobility.IsEnabled = true;
                                        // The four Mobility header text blocks turn red along with
                                        // the combo box borders.
                                        DentalChart.tbkMobility.Foreground = new SolidColorBrush(Colors.Red);
                                        DentalChart.tbkMobility1.Foreground = new SolidColorBrush(Colors.Red);
                                        DentalChart.tbkMobility2.Foreground = new SolidColorBrush(Colors.Red);
                                        DentalChart.tbkMobility3.Foreground = new SolidColorBrush(Colors.Red);

                                    }
                                    else
                                    {
                                        // This reset path matches the FE reset: black headers,
                                        // brBefore borders, and all 18 Mobility combo boxes
                                        // disabled.
                                        DentalChart.tbkMobility.Foreground = brAfter;
                                        DentalChart.tbkMobility1.Foreground = brAfter;
                                        DentalChart.tbkMobility2.Foreground = brAfter;
                                        DentalChart.tbkMobility3.Foreground = brAfter;
                                        DentalChart.rcbTooth103Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth104Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth107Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth108Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth109Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth203Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth204Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth207Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth208Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth209Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth304Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth307Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth308Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth309Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth404Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth407Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth408Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth409Mobility.BorderBrush = brBefore;
                                        DentalChart.rcbTooth103Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth104Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth107Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth108Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth109Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth203Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth204Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth207Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth208Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth209Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth304Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth307Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth308Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth309Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth404Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth407Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth408Mobility.IsEnabled = false;
                                        DentalChart.rcbTooth409Mobility.IsEnabled = false;
                                    }

                                }
                                else
                                {
                                    // Outside the research condition every optional row is
                                    // collapsed: the crown height, PD score and RAD controls, and
                                    // the GBI and AL rows of all four quadrants. The FE and
                                    // Mobility combo boxes are not touched on this path and keep
                                    // whatever state an earlier selection change left them in.
                                    DentalChart.IsCHrow.Height = new GridLength(0);
                                    DentalChart.wrpCrownHeight.Visibility = System.Windows.Visibility.Collapsed;
                                    DentalChart.lblPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                    DentalChart.rcbPDScore.Visibility = System.Windows.Visibility.Collapsed;
                                    DentalChart.lblRADtaken.Visibility = Visibility.Collapsed;
                                    DentalChart.chkRADtaken.Visibility = Visibility.Collapsed;
                                    DentalChart.LeftmaxillaRowGBI.Height = new GridLength(0);
                                    DentalChart.LeftMandibleRowGBI.Height = new GridLength(0);
                                    DentalChart.RightmaxillaRowGBI.Height = new GridLength(0);
                                    DentalChart.RightMandibleRowGBI.Height = new GridLength(0);
                                    DentalChart.LeftmaxillaRowAL.Height = new GridLength(0);
                                    DentalChart.LeftMandibleRowAL.Height = new GridLength(0);
                                    DentalChart.RightmaxillaRowAL.Height = new GridLength(0);
                                    DentalChart.RightMandibleRowAL.Height = new GridLength(0);
                                    // The same trim as in the research branch applies here,
                                    // without the IsPALBR and canine permanent exception. A list
                                    // of more than 400 entries loses its element at index 4, and
                                    // the four grids are rebound.
                                    if (ListUpperGrid != null & ListUpperGrid.Count > 400)
                                    {
                                        ListUpperGrid.RemoveAt(4);
                                        DentalChart.rgvRightMaxilla.Rebind();
                                        DentalChart.rgvRightMandible.Rebind();
                                        DentalChart.rgvLeftMaxilla.Rebind();
                                        DentalChart.rgvLeftMandible.Rebind();
                                    }
                                }


                                //Upper Maxilla
                                var TbxCountURM = 0;
                                // These loops run after both the research branch and its else, so
                                // they apply on every tab above 0. ChildrenOfType collects the
                                // grid's TextBox descendants from its visual tree, and ToList
                                // snapshots them before any property changes. TbxCountURM is a
                                // 1-based position in that order.
                                foreach (TextBox col in DentalChart.rgvRightMaxilla.ChildrenOfType<TextBox>().ToList())
                                {
                                    TbxCountURM += 1;

                                    // Each text box from the 81st on gets a red border and red
                                    // text and is enabled. Tooltips are added only from the 92nd
                                    // on, so positions 81 to 91 are restyled without one.
                                    if (TbxCountURM > 80)
                                    {
                                        // A fresh red brush is created for each property of each
                                        // box.
                                        col.BorderBrush = new SolidColorBrush(Colors.Red);
                                        col.Foreground = new SolidColorBrush(Colors.Red);
                                        // Boxes at positions 80 and below are never touched, and
                                        // nothing in these loops disables a box.
                                        col.IsEnabled = true;
                                        // txt203one and txt204one get an 18-unit left margin. The
                                        // match is by name, but it only happens once the position
                                        // is past 80.
                                        if (col.Name == "txt203one" || col.Name == "txt204one")
                                        {
                                            col.Margin = new Thickness(18, 0, 0, 0);
                                        }
                                        if (TbxCountURM >= 92)
                                        {
                                            // In the right maxilla, a name containing "one" gets
                                            // the Mesial tooltip and any other name gets Distal;
                                            // the left side reverses this.
                                            if (col.Name.Contains("one"))
                                            {

                                                col.ToolTip = "Mesial";
                                            }
                                            else
                                            {
                                                col.ToolTip = "Distal";
                                            }
                                        }
                                    }
                                }

                                // The counter is reset before each grid. Without the reset, the
                                // left maxilla positions would continue from the right maxilla
                                // count and the thresholds would hit different boxes.
                                TbxCountURM = 0;
                                foreach (TextBox col in DentalChart.rgvLeftMaxilla.ChildrenOfType<TextBox>().ToList())
                                {
                                    TbxCountURM += 1;

                                    // The left maxilla uses the same threshold of 80 but puts
                                    // tooltips on the early part of the range: positions 81 to 88
                                    // get one, and 89 onward are restyled with no tooltip.
                                    if (TbxCountURM > 80)
                                    {
                                        col.BorderBrush = new SolidColorBrush(Colors.Red);
                                        col.Foreground = new SolidColorBrush(Colors.Red);
                                        col.IsEnabled = true;
                                        // Here the 18-unit left margin goes to txt103one and
                                        // txt104one.
                                        if (col.Name == "txt103one" || col.Name == "txt104one")
                                        {
                                            col.Margin = new Thickness(18, 0, 0, 0);
                                        }
                                        if (TbxCountURM <= 88)
                                        {
                                            // The mapping is reversed against the right maxilla:
                                            // "one" names read Distal and all others Mesial.
                                            if (col.Name.Contains("one"))
                                            {

                                                col.ToolTip = "Distal";
                                            }
                                            else
                                            {
                                                col.ToolTip = "Mesial";
                                            }
                                        }
                                    }
                                }

                                //Lower Mandible
                                TbxCountURM = 0;
                                // The mandible grids use a threshold of 88, so the first 88 text
                                // boxes are left alone and restyling starts at the 89th.
                                foreach (TextBox col in DentalChart.rgvRightMandible.ChildrenOfType<TextBox>().ToList())
                                {
                                    TbxCountURM += 1;


                                    if (TbxCountURM > 88)
                                    {
                                        col.BorderBrush = new SolidColorBrush(Colors.Red);
                                        col.Foreground = new SolidColorBrush(Colors.Red);
                                        col.IsEnabled = true;
                                        // Only txt304one gets the 18-unit margin in this grid.
                                        if (col.Name == "txt304one")
                                        {
                                            col.Margin = new Thickness(18, 0, 0, 0);
                                        }
                                        // Tooltips start at position 100 in the right mandible,
                                        // with the same Mesial-for-"one" mapping as the right
                                        // maxilla. Positions 89 to 99 are restyled without one.
                                        if (TbxCountURM >= 100)
                                        {
                                            if (col.Name.Contains("one"))
                                            {
                                                col.ToolTip = "Mesial";
                                            }
                                            else
                                            {
                                                col.ToolTip = "Distal";
                                            }
                                        }
                                    }
                                }
                                // Reset again so the left mandible count starts from 1.
                                TbxCountURM = 0;
                                foreach (TextBox col in DentalChart.rgvLeftMandible.ChildrenOfType<TextBox>().ToList())
                                {
                                    TbxCountURM += 1;

                                    // Same threshold of 88. Tooltips go on positions 89 to 98 with
                                    // the left-side mapping, where "one" means Distal.
                                    if (TbxCountURM > 88)
                                    {
                                        col.BorderBrush = new SolidColorBrush(Colors.Red);
                                        col.Foreground = new SolidColorBrush(Colors.Red);
                                        col.IsEnabled = true;
                                        // txt404one is the only name given the extra margin here.
                                        if (col.Name == "txt404one")
                                        {
                                            col.Margin = new Thickness(18, 0, 0, 0);
                                        }
                                        if (TbxCountURM <= 98)
                                        {
                                            if (col.Name.Contains("one"))
                                            {

                                                col.ToolTip = "Distal";
                                            }
                                            else
                                            {
                                                col.ToolTip = "Mesial";
                                            }
                                        }
                                    }
                                }

                                // Any TextBlock in the right maxilla whose visible text begins
                                // with "AL - Buccal" is colored red. The match is on text, not
                                // name, and it is applied in all four grids regardless of the
                                // research condition or flags.
                                foreach (TextBlock col in DentalChart.rgvRightMaxilla.ChildrenOfType<TextBlock>().Where(p => p.Text.StartsWith("AL - Buccal")).ToList())
                                {
                                    col.Foreground = new SolidColorBrush(Colors.Red);
                                }
                                // Same recoloring of "AL - Buccal" text for the left maxilla.
                                foreach (TextBlock col in DentalChart.rgvLeftMaxilla.ChildrenOfType<TextBlock>().Where(p => p.Text.StartsWith("AL - Buccal")).ToList())
                                {
                                    col.Foreground = new SolidColorBrush(Colors.Red);
                                }
                                // Same recoloring for the right mandible.
                                foreach (TextBlock col in DentalChart.rgvRightMandible.ChildrenOfType<TextBlock>().Where(p => p.Text.StartsWith("AL - Buccal")).ToList())
                                {
                                    col.Foreground = new SolidColorBrush(Colors.Red);
                                }
                                // Same recoloring for the left mandible.
                                foreach (TextBlock col in DentalChart.rgvLeftMandible.ChildrenOfType<TextBlock>().Where(p => p.Text.StartsWith("AL - Buccal")).ToList())
                                {
                                    col.Foreground = new SolidColorBrush(Colors.Red);
                                }

                                TbxCountURM = 0;
                                // Only text blocks whose Name starts with "tbk" are counted, so
                                // these positions are independent of the text box positions above.
                                // TbxCountURM is reset so the count restarts at 1.
                                foreach (TextBlock col in DentalChart.rgvRightMaxilla.ChildrenOfType<TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
                                {
                                    TbxCountURM += 1;
                                    // The two branches differ only in the -4 left margin that
                                    // IsDentalChartSettings adds to non-"one" labels. Visibility,
                                    // text and tooltip are set the same way in both.
                                    if (IsDentalChartSettings)
                                    {
                                        // From the 81st tbk block on, each is made visible and
                                        // labeled: "one" names show M with a Mesial tooltip, and
                                        // other names show D with a Distal tooltip.
                                        if (TbxCountURM > 80)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                            }
                                            else
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                                // The -4 left margin is set only on non-"one" labels
                                                // and only while IsDentalChartSettings is true.
                                                col.Margin = new Thickness(-4, 0, 0, 0);
                                            }

                                            // This runs after the label is set, so tbk203one and
                                            // tbk204one end with empty text but keep the Mesial
                                            // tooltip. Moving it before the assignment would let
                                            // "M" replace the empty text.
                                            if (col.Name == "tbk204one" || col.Name == "tbk203one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Same labeling as the settings branch, without the margin
                                        // change.
                                        if (TbxCountURM > 80)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                            }
                                            else
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                            }

                                            if (col.Name == "tbk204one" || col.Name == "tbk203one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                }
                                // Reset so the left maxilla count starts from 1.
                                TbxCountURM = 0;
                                // Left maxilla labels are mirrored: "one" names show D with a
                                // Distal tooltip, and others show M with Mesial.
                                foreach (TextBlock col in DentalChart.rgvLeftMaxilla.ChildrenOfType<TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
                                {
                                    TbxCountURM += 1;
                                    if (IsDentalChartSettings)
                                    {
                                        if (TbxCountURM > 80)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                            }
                                            else
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                                // As on the right side, the -4 margin goes only to
                                                // the non-"one" labels when IsDentalChartSettings is
                                                // set.
                                                col.Margin = new Thickness(-4, 0, 0, 0);
                                            }
                                            // tbk103one and tbk104one are blanked after labeling
                                            // and keep their Distal tooltip.
                                            if (col.Name == "tbk104one" || col.Name == "tbk103one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (TbxCountURM > 80)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                            }
                                            else
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                            }
                                            if (col.Name == "tbk104one" || col.Name == "tbk103one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                }
                                //Lower Mandible
                                TbxCountURM = 0;
                                // Right mandible labels start at the 89th tbk block, matching the
                                // threshold of 88 in the mandible text box loops, with M/Mesial
                                // for "one" names.
                                foreach (TextBlock col in DentalChart.rgvRightMandible.ChildrenOfType<TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
                                {
                                    TbxCountURM += 1;
                                    if (IsDentalChartSettings)
                                    {
                                        if (TbxCountURM > 88)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                            }
                                            else
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                                // The -4 margin again applies only to non-"one"
                                                // labels under IsDentalChartSettings.
                                                col.Margin = new Thickness(-4, 0, 0, 0);
                                            }
                                            // Only tbk304one is blanked in this grid, after its M
                                            // label is set.
                                            if (col.Name == "tbk304one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (TbxCountURM > 88)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                            }
                                            else
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                            }
                                            if (col.Name == "tbk304one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                }
                                // Reset so the left mandible count starts from 1.
                                TbxCountURM = 0;
                                // Left mandible labels use the mirrored D/M mapping from the 89th
                                // tbk block on, and tbk404one is blanked afterwards.
                                foreach (TextBlock col in DentalChart.rgvLeftMandible.ChildrenOfType<TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
                                {
                                    TbxCountURM += 1;
                                    if (IsDentalChartSettings)
                                    {
                                        if (TbxCountURM > 88)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                            }
                                            else
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                                // Here the margin goes to the M labels, the
                                                // non-"one" names, as in the left maxilla.
                                                col.Margin = new Thickness(-4, 0, 0, 0);
                                            }
                                            if (col.Name == "tbk404one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (TbxCountURM > 88)
                                        {
                                            col.Visibility = System.Windows.Visibility.Visible;
                                            if (col.Name.Contains("one"))
                                            {
                                                col.Text = "D";
                                                col.ToolTip = "Distal";
                                            }
                                            else
                                            {
                                                col.Text = "M";
                                                col.ToolTip = "Mesial";
                                            }
                                            if (col.Name == "tbk404one")
                                            {
                                                col.Text = "";
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Tab 0 or no selection collapses only the crown height row, its
                                // wrapper, and the RAD label and check box. The PD score controls,
                                // the GBI and AL rows, the FE and Mobility controls and the grid
                                // cells keep their current state.
                                DentalChart.IsCHrow.Height = new GridLength(0);
                                DentalChart.wrpCrownHeight.Visibility = System.Windows.Visibility.Collapsed;
                                DentalChart.lblRADtaken.Visibility = Visibility.Collapsed;
                                DentalChart.chkRADtaken.Visibility = Visibility.Collapsed;

                            }
                        }
                        // Called on both the tab and non-tab paths once the online work finishes.
                        CommonResource.RemoveCursor();
                    }
                    else
                    {
                        // Offline path: the loader is hidden and
                        // CommonResource.NoInternetConnection is called, and the cursor is never
                        // overridden on this path.
                        HideChildFormLoader();
                        CommonResource.NoInternetConnection();
                    }
                    // Runs after both branches and closes the loader shown before DoGenericWork.
                    HideChildFormLoader();
                },

                OnError
                   );
        }
    }
}
