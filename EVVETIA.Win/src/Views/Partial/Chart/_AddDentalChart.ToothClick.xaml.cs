/*
 * Handles a click on a tooth button in the dental chart. In research mode, for a canine with
 * permanent dentition, it first checks that every required tooth on the selected quadrant tab has
 * its scores entered, and it stops if one is missing. Otherwise it flips the button's IsDefault
 * flag, which serves as the tooth's selected state. Each tooth's controls are found by name (for
 * example "Rectangle" + number or "btn" + number + "Diagnosis"), so the button name's last three
 * characters tie the click to its tooth. The work runs inside DoGenericWork, between ShowLoader
 * and HideLoader.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {

        /// <summary>
        /// Click handler shared by the tooth buttons. sender must be a Button whose name ends in a
        /// three-digit tooth number, because that suffix is used below to look up the tooth's
        /// rectangle, its Diagnosis and Procedure buttons, and its score combos.
        /// </summary>
        void RadPathButton_Click(object sender, RoutedEventArgs e)
        {
            // The loader is shown before any checks run. It is hidden on the no-internet path and
            // again at the end of the main delegate.
            ShowLoader();
            // DoGenericWork gets three delegates: an empty first one, the main body second, and a
            // third that calls OnError. All the checking and toggling happens in the second
            // delegate.
            DoGenericWork(() =>
            {
            },
            () =>
            {
                // Connectivity is checked first, so when offline nothing is marked as changed and
                // no tooth is toggled. The user gets the no-connection message and the loader is
                // hidden.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }

                // Application.Current.Properties is a Hashtable-backed dictionary, and Add throws
                // if the key already exists. Removing first turns the pair into an overwrite.
                // Removing a missing key does nothing, so this works on the first click too.
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
                // IsAnyBtnEnable1 becomes true if any one of six modes is active: the control's
                // IsGBIBR, IsPALBR, IsCH or IsWorstPDScore flags, or the user setting's
                // IsFESelectedTeeth or IsMobilitySelectedTeeth. The chain stops at the first true
                // flag, but all that matters is whether any flag is set.
                Boolean IsAnyBtnEnable1 = false;
                if (this.IsGBIBR)
                {
                    IsAnyBtnEnable1 = true;

                }
                else if (this.IsPALBR)
                {
                    IsAnyBtnEnable1 = true;
                }
                else if ((Application.Current.Properties["UserSetting"] as UserSetting).IsFESelectedTeeth)
                {
                    IsAnyBtnEnable1 = true;
                }
                else if ((Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelectedTeeth)
                {
                    IsAnyBtnEnable1 = true;
                }
                else if (this.IsCH)
                {
                    IsAnyBtnEnable1 = true;
                }
                else if (this.IsWorstPDScore)
                {
                    IsAnyBtnEnable1 = true;
                }
                else
                {
                    IsAnyBtnEnable1 = false;
                }

                // The completeness check runs only when a scoring mode is active and the current
                // user is a research user. In every other case the code goes straight to the
                // selection toggle below.
                if (IsAnyBtnEnable1 && currentUser.CurrentUser.IsResearch == true)
                {
                    // Species comes from the txtSpecies content and dentition from the dentition
                    // combo's text. Only the exact pair "Canine" and "Permanent" triggers the
                    // quadrant checks. Any other species or dentition skips them.
                    var species = ((ContentControl)this.txtSpecies).Content;
                    var nuOfDentition = this.rcbDentitionType.Text;

                    if (species.ToString() == "Canine" && nuOfDentition.ToString() == "Permanent")
                    {
                        // The selected tab picks the quadrant and its fixed tooth list. Index 1
                        // means rgvLeftMaxilla with 103, 104, 107, 108, 109. Index 2 means
                        // rgvLeftMandible with 404, 407, 408, 409. Index 3 means rgvRightMaxilla
                        // with 203, 204, 207, 208, 209. Index 4 means rgvRightMandible with 304,
                        // 307, 308, 309. Any other index skips validation.
                        if (this.radTabControl.SelectedIndex == 1)
                        {
                            // totalTeeth holds the teeth this quadrant checks. NewAvailable
                            // collects the teeth that are exempt because their diagnosis tooltip
                            // contains "T/M".
                            List<int> NewAvailable = new List<int>();
                            List<int> totalTeeth = new List<int>();
                            totalTeeth.Add(103);
                            totalTeeth.Add(104);
                            totalTeeth.Add(107);
                            totalTeeth.Add(108);
                            totalTeeth.Add(109);

                            // Content is checked for null before ToString, so a tooth with no
                            // diagnosis tooltip content is simply not exempt. The match is a
                            // case-sensitive substring test, so "T/M" can appear anywhere in the
                            // text.
                            if (this.ttp103Diagnosis.Content != null && this.ttp103Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(103);
                            }
                            if (this.ttp104Diagnosis.Content != null && this.ttp104Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(104);
                            }
                            if (this.ttp107Diagnosis.Content != null && this.ttp107Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(107);
                            }
                            if (this.ttp108Diagnosis.Content != null && this.ttp108Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(108);
                            }
                            if (this.ttp109Diagnosis.Content != null && this.ttp109Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(109);
                            }

                            // The teeth still needing data are totalTeeth minus the exempt ones.
                            // For example, if 104 and 108 carry "T/M", value is {103, 107, 109}.
                            // Except is deferred, so value is re-evaluated against the two lists
                            // each time it is enumerated below.
                            var value = totalTeeth.Except(NewAvailable);
                            // If every tooth in the quadrant is exempt, value is empty and no
                            // check runs.
                            if (value != null && value.Count() > 0)
                            {
                                // Collects the visible TextBoxes in the left maxilla grid whose
                                // border brush prints as "#FFFF0000", the ARGB string of an opaque
                                // red SolidColorBrush. Only these already-flagged boxes are
                                // examined.
                                var lst = this.rgvLeftMaxilla.ChildrenOfType<TextBox>().Where(p => p.BorderBrush.ToString() == "#FFFF0000" && p.Visibility == Visibility.Visible).ToList();
                                foreach (var txt in lst)
                                {
                                    // Characters 3 to 5 of the box name are compared as text with
                                    // each required tooth number. A name such as "abc107x" yields
                                    // "107" and matches tooth 107. A box whose number is exempt or
                                    // not in the list gives an empty result.
                                    List<int> alltotaltooth = value.Where(p => p.ToString() == txt.Name.Substring(3, 3)).ToList();
                                    // Blocks the click only when the red box is empty and belongs
                                    // to a required tooth. A filled red box or one for an exempt
                                    // tooth does not block.
                                    if (string.IsNullOrEmpty(txt.Text) && alltotaltooth.Count() > 0)
                                    {
                                        // The first failure calls ShowAndHideBordercolor with the
                                        // clicked button and returns from the delegate, so the
                                        // tooth's selected state is not toggled.
                                        this.ShowAndHideBordercolor(sender);
                                        return;
                                    }
                                }
                                // In GBI/BR mode, teeth 103 and 104 need only their lrcb GBI combo
                                // filled. Teeth 107, 108 and 109 need both the lrcb and the rrcb
                                // combo, and either one being empty blocks the click. With
                                // IsPALBR, IsCH or IsWorstPDScore only the red-box check above
                                // applies.
                                if (this.IsGBIBR)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        // Each pass tests the current tooth against every number,
                                        // but only the matching condition can be true. The loop
                                        // stops at the first required tooth with missing GBI data.
                                        if (toothNu == 103 && string.IsNullOrEmpty(this.lrcbTooth103GBI.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 104 && string.IsNullOrEmpty(this.lrcbTooth104GBI.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 107 && (string.IsNullOrEmpty(this.lrcbTooth107GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth107GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 108 && (string.IsNullOrEmpty(this.lrcbTooth108GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth108GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 109 && (string.IsNullOrEmpty(this.lrcbTooth109GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth109GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }

                                }
                                // The FE check blocks only when the tooth's Fe combo is both empty
                                // and Visible. A hidden Fe combo never blocks, even if it is
                                // empty.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsFESelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 103 && string.IsNullOrEmpty(this.rcbTooth103Fe.Text))
                                        {
                                            if (this.rcbTooth103Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 104 && string.IsNullOrEmpty(this.rcbTooth104Fe.Text))
                                        {
                                            if (this.rcbTooth104Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 107 && string.IsNullOrEmpty(this.rcbTooth107Fe.Text))
                                        {
                                            if (this.rcbTooth107Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 108 && string.IsNullOrEmpty(this.rcbTooth108Fe.Text))
                                        {
                                            if (this.rcbTooth108Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 109 && string.IsNullOrEmpty(this.rcbTooth109Fe.Text))
                                        {
                                            if (this.rcbTooth109Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                    }
                                }
                                // Mobility is required for every non-exempt tooth whatever the
                                // combo's visibility. Unlike FE, an empty but hidden mobility
                                // combo still blocks the click.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 103 && string.IsNullOrEmpty(this.rcbTooth103Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 104 && string.IsNullOrEmpty(this.rcbTooth104Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 107 && string.IsNullOrEmpty(this.rcbTooth107Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 108 && string.IsNullOrEmpty(this.rcbTooth108Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 109 && string.IsNullOrEmpty(this.rcbTooth109Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.radTabControl.SelectedIndex == 2)
                        {
                            // The left mandible list has four teeth, so the checks below cover
                            // only 404, 407, 408 and 409.
                            List<int> NewAvailable = new List<int>();
                            List<int> totalTeeth = new List<int>();
                            totalTeeth.Add(404);
                            totalTeeth.Add(407);
                            totalTeeth.Add(408);
                            totalTeeth.Add(409);

                            // As in the maxilla branch, a tooth whose diagnosis tooltip contains
                            // "T/M" is removed from the required set.
                            if (this.ttp404Diagnosis.Content != null && this.ttp404Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(404);
                            }
                            if (this.ttp407Diagnosis.Content != null && this.ttp407Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(407);
                            }
                            if (this.ttp408Diagnosis.Content != null && this.ttp408Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(408);
                            }
                            if (this.ttp409Diagnosis.Content != null && this.ttp409Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(409);
                            }

                            // For example, if only 407 carries "T/M", value is {404, 408, 409}.
                            // Each of these teeth is then checked in the red-box, GBI, FE and
                            // Mobility steps that apply.
                            var value = totalTeeth.Except(NewAvailable);
                            if (value != null && value.Count() > 0)
                            {
                                // The red-border scan is limited to rgvLeftMandible, so flagged
                                // boxes in other quadrants' grids do not affect this tab.
                                var lst = this.rgvLeftMandible.ChildrenOfType<TextBox>().Where(p => p.BorderBrush.ToString() == "#FFFF0000" && p.Visibility == Visibility.Visible).ToList();
                                foreach (var txt in lst)
                                {
                                    List<int> alltotaltooth = value.Where(p => p.ToString() == txt.Name.Substring(3, 3)).ToList();
                                    if (string.IsNullOrEmpty(txt.Text) && alltotaltooth.Count() > 0)
                                    {
                                        this.ShowAndHideBordercolor(sender);
                                        return;
                                    }
                                }

                                // Tooth 404 needs only its lrcb GBI combo. Teeth 407, 408 and 409
                                // need both the lrcb and the rrcb combos.
                                if (this.IsGBIBR)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 404 && string.IsNullOrEmpty(this.lrcbTooth404GBI.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }

                                        if (toothNu == 407 && (string.IsNullOrEmpty(this.lrcbTooth407GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth407GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 408 && (string.IsNullOrEmpty(this.lrcbTooth408GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth408GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 409 && (string.IsNullOrEmpty(this.lrcbTooth409GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth409GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }
                                }
                                // Blocks only for a Visible, empty Fe combo, as in the other
                                // quadrants.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsFESelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 404 && string.IsNullOrEmpty(this.rcbTooth404Fe.Text))
                                        {
                                            if (this.rcbTooth404Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 407 && string.IsNullOrEmpty(this.rcbTooth407Fe.Text))
                                        {
                                            if (this.rcbTooth407Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 408 && string.IsNullOrEmpty(this.rcbTooth408Fe.Text))
                                        {
                                            if (this.rcbTooth408Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 409 && string.IsNullOrEmpty(this.rcbTooth409Fe.Text))
                                        {
                                            if (this.rcbTooth409Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                    }
                                }
                                // Every remaining left-mandible tooth must have a mobility value,
                                // whatever its visibility.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 404 && string.IsNullOrEmpty(this.rcbTooth404Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 407 && string.IsNullOrEmpty(this.rcbTooth407Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 408 && string.IsNullOrEmpty(this.rcbTooth408Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 409 && string.IsNullOrEmpty(this.rcbTooth409Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.radTabControl.SelectedIndex == 3)
                        {
                            // The right maxilla list has the same layout as the left maxilla
                            // branch, using the 2xx numbers.
                            List<int> NewAvailable = new List<int>();
                            List<int> totalTeeth = new List<int>();
                            totalTeeth.Add(203);
                            totalTeeth.Add(204);
                            totalTeeth.Add(207);
                            totalTeeth.Add(208);
                            totalTeeth.Add(209);

                            if (this.ttp203Diagnosis.Content != null && this.ttp203Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(203);
                            }
                            if (this.ttp204Diagnosis.Content != null && this.ttp204Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(204);
                            }
                            if (this.ttp207Diagnosis.Content != null && this.ttp207Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(207);
                            }
                            if (this.ttp208Diagnosis.Content != null && this.ttp208Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(208);
                            }
                            if (this.ttp209Diagnosis.Content != null && this.ttp209Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(209);
                            }

                            // For example, if none of 203 to 209 carries "T/M", all five teeth are
                            // required.
                            var value = totalTeeth.Except(NewAvailable);
                            if (value != null && value.Count() > 0)
                            {
                                // Scans only rgvRightMaxilla for visible, empty boxes with a red
                                // border that belong to required teeth.
                                var lst = this.rgvRightMaxilla.ChildrenOfType<TextBox>().Where(p => p.BorderBrush.ToString() == "#FFFF0000" && p.Visibility == Visibility.Visible).ToList();
                                foreach (var txt in lst)
                                {
                                    List<int> alltotaltooth = value.Where(p => p.ToString() == txt.Name.Substring(3, 3)).ToList();
                                    if (string.IsNullOrEmpty(txt.Text) && alltotaltooth.Count() > 0)
                                    {
                                        this.ShowAndHideBordercolor(sender);
                                        return;
                                    }
                                }
                                // Teeth 203 and 204 need their lrcb GBI combo. Teeth 207, 208 and
                                // 209 also need the rrcb combo.
                                if (this.IsGBIBR)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 203 && string.IsNullOrEmpty(this.lrcbTooth203GBI.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 204 && string.IsNullOrEmpty(this.lrcbTooth204GBI.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 207 && (string.IsNullOrEmpty(this.lrcbTooth207GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth207GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 208 && (string.IsNullOrEmpty(this.lrcbTooth208GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth208GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 209 && (string.IsNullOrEmpty(this.lrcbTooth209GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth209GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }
                                }
                                // A required tooth blocks here only if its Fe combo is shown and
                                // empty.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsFESelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 203 && string.IsNullOrEmpty(this.rcbTooth203Fe.Text))
                                        {
                                            if (this.rcbTooth203Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 204 && string.IsNullOrEmpty(this.rcbTooth204Fe.Text))
                                        {
                                            if (this.rcbTooth204Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 207 && string.IsNullOrEmpty(this.rcbTooth207Fe.Text))
                                        {
                                            if (this.rcbTooth207Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 208 && string.IsNullOrEmpty(this.rcbTooth208Fe.Text))
                                        {
                                            if (this.rcbTooth208Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 209 && string.IsNullOrEmpty(this.rcbTooth209Fe.Text))
                                        {
                                            if (this.rcbTooth209Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                    }
                                }
                                // Mobility must be filled for each required right-maxilla tooth.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 203 && string.IsNullOrEmpty(this.rcbTooth203Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 204 && string.IsNullOrEmpty(this.rcbTooth204Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 207 && string.IsNullOrEmpty(this.rcbTooth207Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 208 && string.IsNullOrEmpty(this.rcbTooth208Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 209 && string.IsNullOrEmpty(this.rcbTooth209Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.radTabControl.SelectedIndex == 4)
                        {
                            // The right mandible list mirrors the left mandible, with four teeth
                            // 304, 307, 308 and 309.
                            List<int> NewAvailable = new List<int>();
                            List<int> totalTeeth = new List<int>();
                            totalTeeth.Add(304);
                            totalTeeth.Add(307);
                            totalTeeth.Add(308);
                            totalTeeth.Add(309);

                            if (this.ttp304Diagnosis.Content != null && this.ttp304Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(304);
                            }
                            if (this.ttp307Diagnosis.Content != null && this.ttp307Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(307);
                            }
                            if (this.ttp308Diagnosis.Content != null && this.ttp308Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(308);
                            }
                            if (this.ttp309Diagnosis.Content != null && this.ttp309Diagnosis.Content.ToString().Contains("T/M"))
                            {
                                NewAvailable.Add(309);
                            }

                            // Teeth whose diagnosis tooltip contains "T/M" are subtracted. The
                            // rest go through the same sequence of checks.
                            var value = totalTeeth.Except(NewAvailable);
                            if (value != null && value.Count() > 0)
                            {
                                // Only rgvRightMandible's visible red-bordered text boxes are
                                // scanned.
                                var lst = this.rgvRightMandible.ChildrenOfType<TextBox>().Where(p => p.BorderBrush.ToString() == "#FFFF0000" && p.Visibility == Visibility.Visible).ToList();
                                foreach (var txt in lst)
                                {
                                    List<int> alltotaltooth = value.Where(p => p.ToString() == txt.Name.Substring(3, 3)).ToList();
                                    if (string.IsNullOrEmpty(txt.Text) && alltotaltooth.Count() > 0)
                                    {
                                        this.ShowAndHideBordercolor(sender);
                                        return;
                                    }
                                }
                                // Tooth 304 needs only its lrcb GBI combo. Teeth 307, 308 and 309
                                // need both the lrcb and the rrcb combos.
                                if (this.IsGBIBR)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 304 && string.IsNullOrEmpty(this.lrcbTooth304GBI.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }

                                        if (toothNu == 307 && (string.IsNullOrEmpty(this.lrcbTooth307GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth307GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 308 && (string.IsNullOrEmpty(this.lrcbTooth308GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth308GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 309 && (string.IsNullOrEmpty(this.lrcbTooth309GBI.Text) || string.IsNullOrEmpty(this.rrcbTooth309GBI.Text)))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }

                                }
                                // Hidden Fe combos are skipped, so only shown, empty ones block
                                // the click.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsFESelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 304 && string.IsNullOrEmpty(this.rcbTooth304Fe.Text))
                                        {
                                            if (this.rcbTooth304Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 307 && string.IsNullOrEmpty(this.rcbTooth307Fe.Text))
                                        {
                                            if (this.rcbTooth307Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 308 && string.IsNullOrEmpty(this.rcbTooth308Fe.Text))
                                        {
                                            if (this.rcbTooth308Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                        if (toothNu == 309 && string.IsNullOrEmpty(this.rcbTooth309Fe.Text))
                                        {
                                            if (this.rcbTooth309Fe.Visibility == Visibility.Visible)
                                            {
                                                this.ShowAndHideBordercolor(sender);
                                                return;
                                            }
                                        }
                                    }
                                }
                                // This is the last check for the quadrant. If every tooth passes,
                                // control falls through to the selection toggle.
                                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelectedTeeth)
                                {
                                    foreach (var toothNu in value)
                                    {
                                        if (toothNu == 304 && string.IsNullOrEmpty(this.rcbTooth304Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 307 && string.IsNullOrEmpty(this.rcbTooth307Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 308 && string.IsNullOrEmpty(this.rcbTooth308Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                        if (toothNu == 309 && string.IsNullOrEmpty(this.rcbTooth309Mobility.Text))
                                        {
                                            this.ShowAndHideBordercolor(sender);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The first successful click runs Highlightcoluman once and sets IsFisttime so it
                // does not run again. Forcing the sender's IsDefault to false here means the
                // toggle just below turns it true, so the first tooth clicked always becomes
                // selected.
                if (!this.IsFisttime)
                {
                    this.IsFisttime = true;
                    this.Highlightcoluman();


                    // The direct cast through as assumes sender is a Button. The rest of the
                    // handler relies on the same assumption.
                    Button senderGV = sender as Button;
                    senderGV.IsDefault = false;
                }
                // The label text is reset on every click that gets past validation.
                this.lblRadPathButton.Content = "Dentition Type:";
                // IsDefault serves as the per-tooth selected flag and flips on each click. For
                // example, false becomes true to select the tooth, and true becomes false to
                // deselect it.
                if ((sender as Button).IsDefault)
                {
                    (sender as Button).IsDefault = false;
                }
                else
                {
                    (sender as Button).IsDefault = true;
                }
                // gv is the last three characters of the button name. A name ending in "208" gives
                // gv "208", which builds "Rectangle208", "btn208Diagnosis" and "btn208Procedure".
                // These are looked up in pnlDentalChart with FindName.
                string gv = null;
                if ((sender as Button).Name != null)
                {
                    var FindString = (sender as Button).Name;
                    gv = FindString.Substring(FindString.Length - 3, 3);
                    string id = "Rectangle" + gv;
                    Rectangle rpGBI = (Rectangle)this.pnlDentalChart.FindName(id);
                    Telerik.Windows.Controls.RadButton btnDiagnosis = (Telerik.Windows.Controls.RadButton)this.pnlDentalChart.FindName("btn" + gv + "Diagnosis");
                    Telerik.Windows.Controls.RadButton btnProcedure = (Telerik.Windows.Controls.RadButton)this.pnlDentalChart.FindName("btn" + gv + "Procedure");
                    // The four combos tied to the tooth are Fe, Mobility, GI and PD. A name with
                    // no matching element returns null from FindName and is skipped. This lets
                    // teeth that lack some of these combos share the same code.
                    List<string> lst = new List<string>();

                    lst.Add("rcbTooth" + gv + "Fe");
                    lst.Add("rcbTooth" + gv + "Mobility");
                    lst.Add("rcbTooth" + gv + "GI");
                    lst.Add("rcbTooth" + gv + "PD");
                    // When the tooth is now selected, its score combos, rectangle stroke and
                    // Diagnosis/Procedure buttons all switch to the active state.
                    if ((sender as Button).IsDefault == true)
                    {
                        for (int i = 0; i < lst.Count; i++)
                        {

                            // The found element is cast directly to RadComboBox, so each of these
                            // names must refer to a RadComboBox if it exists.
                            var RcbCompbox = (Telerik.Windows.Controls.RadComboBox)this.pnlDentalChart.FindName(lst[i]);
                            if (RcbCompbox != null)
                            {
                                RcbCompbox.IsEnabled = true;
                            }
                        }

                        // A black stroke on the tooth's rectangle marks it as selected. The
                        // deselect branch sets it to white.
                        rpGBI.Stroke = new SolidColorBrush(Colors.Black);

                        // Diagnosis and Procedure entry are only possible while the tooth is
                        // selected.
                        btnDiagnosis.IsEnabled = true;
                        btnProcedure.IsEnabled = true;




                    }
                    else
                    {
                        // When deselecting, each found combo is disabled unless its border still
                        // prints as "#FFFF0000". Combos flagged red stay enabled, so missing
                        // values can still be entered after the tooth is deselected.
                        for (int i = 0; i < lst.Count; i++)
                        {

                            var RcbCompbox = (Telerik.Windows.Controls.RadComboBox)this.pnlDentalChart.FindName(lst[i]);
                            if (RcbCompbox != null)
                            {
                                if (RcbCompbox.BorderBrush.ToString() != "#FFFF0000")
                                {
                                    RcbCompbox.IsEnabled = false;
                                }
                            }
                        }


                        // A white stroke marks the tooth as not selected, and its Diagnosis and
                        // Procedure buttons are disabled.
                        rpGBI.Stroke = new SolidColorBrush(Colors.White);
                        btnDiagnosis.IsEnabled = false;
                        btnProcedure.IsEnabled = false;



                    }
                }
                // The loader is hidden at the end of the main delegate.
                this.HideLoader();
            },
            () =>
            {
                // The third delegate given to DoGenericWork calls OnError.
                this.OnError();
            });
        }
    }
}
