/*
 * Puts the four tooth grids of the dental chart into a mostly read-only, labelled state in one
 * pass through Highlightcoluman. For each grid it walks the TextBox descendants and the TextBlocks
 * whose names start with "tbk", by position. It disables or hides the leading ones and gives the
 * rest Mesial/Distal labels. It then paints the listed column backgrounds and tooth rectangles
 * white and disables the per-tooth combo boxes and Diagnosis/Procedure buttons. Partway through it
 * works out a treatment date from the chart ID. When the current user's research settings apply to
 * that date, it enables or disables the Fe and Mobility selectors of eighteen fixed teeth, based
 * on the stored UserSetting, the species and the dentition. IsDentalChartSettings changes only
 * label texts and margins, and ResearchDateExist is written here but never cleared.
 */
using Telerik.Windows.Controls;
using System;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System.Data;
using EVVETIA.Objects.Models.Patient;
using System.Windows.Media;
using EVVETIA.Win.BusinessLogic;
using System.Windows.Interop;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls.GridView;
using EVVETIA.Objects.Models.Doctor;

namespace EVVETIA.Win.Views.Partial.Chart
{
    public partial class _AddDentalChart : BaseUserControl, EVVETIA.Win.ViewModels.Base.Interface.IGenericView
    {
        public void Highlightcoluman()
        {
            // i counts the tbk-prefixed TextBlocks and j the TextBoxes of the grid being
            // processed. Both are 1-based positions in traversal order, and each later block
            // resets its counter to 0 first, so every threshold below applies per grid, not across
            // grids.
            int i = 0;
            int j = 0;
            // ChildrenOfType searches the grid's visual descendants, so only TextBoxes present in
            // the visual tree at the time of the call are counted, in the order the tree is
            // walked. ToList takes a fixed snapshot before any property is changed. The 80
            // threshold works by position, not by name, so adding or removing a templated TextBox
            // shifts which boxes fall on each side.
            foreach (var item in rgvRightMaxilla.ChildrenOfType<System.Windows.Controls.TextBox>().ToList())
            {
                j++;
                // The first 80 boxes are disabled. From the 81st on, a box keeps whatever enabled
                // state it already had, and only the two named boxes get an 18-unit left margin.
                // Example: if txt203one is the 85th box it is shifted right; if it were the 80th
                // it would be disabled and get no margin.
                if (j > 80)
                {
                    if (item.Name == "txt203one" || item.Name == "txt204one")
                    {
                        item.Margin = new Thickness(18, 0, 0, 0);
                    }
                }
                else
                {
                    item.IsEnabled = false;
                }
            }
            // Only TextBlocks whose Name starts with tbk are counted. Name defaults to an empty
            // string in WPF, which fails StartsWith, so unnamed TextBlocks in the grid never move
            // the 80 threshold.
            foreach (var item in rgvRightMaxilla.ChildrenOfType<System.Windows.Controls.TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
            {
                i++;
                // IsDentalChartSettings picks between two label schemes. With the flag set, hidden
                // blocks read PPD or GR/E and every block without "one" in its name gets a -4 left
                // margin. Without it, hidden blocks read PAL or PPD and no margin on this grid is
                // touched, so a -4 margin applied by an earlier call with the flag set stays in
                // place.
                if (IsDentalChartSettings)
                {
                    // Blocks from the 81st on become visible labels. On this grid, a name
                    // containing "one" anywhere gets M with the Mesial tooltip, and any other name
                    // gets D with the Distal tooltip.
                    if (i > 80)
                    {
                        item.Visibility = Visibility.Visible;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                        }
                        else
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                            // The -4 left margin on D blocks in settings mode pulls the label
                            // toward its M partner. It is only ever set here, never reset to zero.
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }

                        // This runs after the M/D assignment, so the two named blocks stay visible
                        // but show no text. Their Mesial tooltip from the step above is kept.
                        if (item.Name == "tbk204one" || item.Name == "tbk203one")
                        {
                            item.Text = "";
                        }
                    }
                    else
                    {
                        // The first 80 blocks are collapsed but still get label text, PPD for
                        // names containing "one" and GR/E otherwise. The text is therefore already
                        // set on the hidden blocks.
                        item.Visibility = Visibility.Collapsed;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PPD";
                        }
                        else
                        {
                            item.Text = "GR/E";
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }
                    }
                }
                else
                {
                    // Same visible-label rule as the settings branch: M/Mesial for "one" names,
                    // D/Distal otherwise, with the two named blocks blanked. The only difference
                    // is that no -4 margin is applied here.
                    if (i > 80)
                    {
                        item.Visibility = Visibility.Visible;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                        }
                        else
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                        }

                        if (item.Name == "tbk204one" || item.Name == "tbk203one")
                        {
                            item.Text = "";
                        }
                    }
                    else
                    {
                        // Hidden blocks are labelled PAL for names containing "one" and PPD
                        // otherwise. So PPD lands on the opposite half of each pair from the
                        // settings branch, where "one" names read PPD.
                        item.Visibility = Visibility.Collapsed;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PAL";
                        }
                        else
                        {
                            item.Text = "PPD";
                        }

                    }

                }
            }
            // Resets the counter so the left maxilla's TextBoxes are counted from 1 against the
            // same 80 threshold.
            j = 0;
            // Same positional rule as the right maxilla: the first 80 boxes are disabled. Here
            // txt103one and txt104one are the boxes that get the 18-unit margin when they fall
            // after the 80th.
            foreach (var item in rgvLeftMaxilla.ChildrenOfType<System.Windows.Controls.TextBox>().ToList())
            {
                j++;
                if (j > 80)
                {
                    if (item.Name == "txt103one" || item.Name == "txt104one")
                    {
                        item.Margin = new Thickness(18, 0, 0, 0);
                    }
                }
                else
                {
                    item.IsEnabled = false;
                }
            }

            i = 0;
            // Mirrors the right maxilla's label pass with M and D swapped. On this grid a name
            // containing "one" gets D/Distal and any other gets M/Mesial, and in settings mode the
            // -4 margin goes to the M blocks instead of the D blocks.
            foreach (var item in rgvLeftMaxilla.ChildrenOfType<System.Windows.Controls.TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
            {
                i++;
                if (IsDentalChartSettings)
                {
                   
                    if (i > 80)
                    {
                        item.Visibility = Visibility.Visible;
                        // Example: with the flag set, the 81st tbk block named tbk105one reads D
                        // with the Distal tooltip. On the right maxilla, the same position and
                        // suffix would read M.
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                        }
                        else
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }

                        // tbk103one and tbk104one lose their D text but keep the Distal tooltip
                        // set just above.
                        if (item.Name == "tbk104one" || item.Name == "tbk103one")
                        {
                            item.Text = "";
                        }

                    }
                    else
                    {
                        // The hidden labels are the same as on the right maxilla (PPD / GR/E with
                        // the -4 margin), so only the visible M/D side differs between the two
                        // maxilla grids.
                        item.Visibility = Visibility.Collapsed;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PPD";
                        }
                        else
                        {
                            item.Text = "GR/E";

                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }
                    }
                }
                else
                {
                    // Without the settings flag, this grid uses the same swapped M/D mapping and
                    // the PAL/PPD hidden labels. It leaves all margins as they were.
                    if (i > 80)
                    {
                        item.Visibility = Visibility.Visible;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                        }
                        else
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";

                        }

                        if (item.Name == "tbk104one" || item.Name == "tbk103one")
                        {
                            item.Text = "";
                        }

                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PAL";
                        }
                        else
                        {
                            item.Text = "PPD";
                        }
                    }
                }
            }



            // The mandible grids use 88 instead of 80 as the position threshold. Here the first 88
            // TextBoxes are disabled, and later ones keep their enabled state.
            j = 0;
            foreach (var item in rgvRightMandible.ChildrenOfType<System.Windows.Controls.TextBox>().ToList())
            {
                j++;
                if (j > 88)
                {
                    // On this grid only txt304one gets the 18-unit margin, and only when it lies
                    // past the 88th box.
                    if (item.Name == "txt304one")
                    {
                        item.Margin = new Thickness(18, 0, 0, 0);
                    }
                }
                else
                {
                    item.IsEnabled = false;
                }
            }

            i = 0;
            // Label pass for the right mandible. It uses the same mapping as the right maxilla
            // (one → M/Mesial, other → D/Distal) with the 88 threshold, and only tbk304one is
            // blanked.
            foreach (var item in rgvRightMandible.ChildrenOfType<System.Windows.Controls.TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
            {
                i++;
                if (IsDentalChartSettings)
                {

                    if (i > 88)
                    {
                        item.Visibility = Visibility.Visible;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                        }
                        else
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }

                        // Blanks the text after M was set; the Mesial tooltip stays.
                        if (item.Name == "tbk304one")
                        {
                            item.Text = "";
                        }
                    }
                    else
                    {
                        // The first 88 blocks are collapsed and labelled PPD or GR/E, exactly as
                        // on the maxilla grids in settings mode.
                        item.Visibility = Visibility.Collapsed;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PPD";
                        }
                        else
                        {
                            item.Text = "GR/E";
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }
                    }
                }
                else
                {
                    // Non-settings mode on the right mandible: visible M/D labels without a margin
                    // change, and PAL/PPD on the hidden blocks.
                    if (i > 88)
                    {
                        item.Visibility = Visibility.Visible;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                        }
                        else
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                        }

                        if (item.Name == "tbk304one")
                        {
                            item.Text = "";
                        }
                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;

                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PAL";
                        }
                        else
                        {
                            item.Text = "PPD";
                        }
                    }
                }
            }

            // Left mandible TextBoxes: the 88 threshold applies, and txt404one is the single box
            // that may get the 18-unit margin.
            j = 0;
            foreach (var item in rgvLeftMandible.ChildrenOfType<System.Windows.Controls.TextBox>().ToList())
            {
                j++;
                if (j > 88)
                {
                    if (item.Name == "txt404one")
                    {
                        item.Margin = new Thickness(18, 0, 0, 0);
                    }
                }
                else
                {
                    item.IsEnabled = false;
                }
            }

            // Left mandible labels follow the left maxilla's swapped mapping (one → D/Distal,
            // other → M/Mesial) with the 88 threshold, and tbk404one is blanked.
            i = 0;
            foreach (var item in rgvLeftMandible.ChildrenOfType<System.Windows.Controls.TextBlock>().Where(p => p.Name.StartsWith("tbk")).ToList())
            {
                i++;
                if (IsDentalChartSettings)
                {

                    if (i > 88)
                    {
                        item.Visibility = Visibility.Visible;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                        }
                        else
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }

                        if (item.Name == "tbk404one")
                        {
                            item.Text = "";
                        }
                    }
                    else
                    {
                        // Here the text and margin are set before the block is collapsed. These
                        // are independent properties, so the end state is the same as on the other
                        // grids, where Visibility is set first.
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PPD";
                        }
                        else
                        {
                            item.Text = "GR/E";
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }
                        item.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Non-settings visible labels keep the swapped D/M mapping. Visibility is
                    // assigned only after the texts and the tbk404one blanking, which gives the
                    // same result as assigning it first.
                    if (i > 88)
                    {
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "D";
                            item.ToolTip = "Distal";
                        }
                        else
                        {
                            item.Text = "M";
                            item.ToolTip = "Mesial";
                        }

                        if (item.Name == "tbk404one")
                        {
                            item.Text = "";
                        }
                        item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;
                        if (item.Name.Contains("one"))
                        {
                            item.Text = "PAL";
                        }
                        else
                        {
                            item.Text = "PPD";
                            // In non-settings mode this is the only grid that sets a margin:
                            // hidden blocks labelled PPD get the -4 left margin, while the visible
                            // M blocks keep whatever margin they already had.
                            item.Margin = new Thickness(-4, 0, 0, 0);
                        }
                    }
                }
            }

            // Sets columns 0 to 9 of the left maxilla grid to a white background, each with its
            // own new SolidColorBrush. The indexer needs at least ten columns; an index past the
            // end throws and stops the method before any later step runs.
            rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            // Rectangle110 down to Rectangle101 get white strokes, ten rectangles alongside the
            // ten columns reset above.
            Rectangle110.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle109.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle108.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle107.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle106.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle105.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle104.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle103.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle102.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle101.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);

            // Right maxilla: the same white reset over columns 0 to 9 and Rectangle201 to
            // Rectangle210.
            rgvRightMaxilla.Columns[0].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[1].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[2].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[3].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[4].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[5].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[6].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[7].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[8].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMaxilla.Columns[9].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle201.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle202.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle203.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle204.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle205.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle206.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle207.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle208.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle209.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle210.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);

            // The mandible grids are reset over eleven columns (0 to 10), so Columns[10] requires
            // each of them to have at least eleven columns.
            rgvLeftMandible.Columns[0].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[1].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[2].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[3].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[4].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[5].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[6].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[7].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[8].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[9].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvLeftMandible.Columns[10].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            // Rectangle411 down to Rectangle401 get white strokes, eleven in all, matching the
            // eleven columns reset above.
            Rectangle411.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle410.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle409.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle408.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle407.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle406.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle405.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle404.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle403.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle402.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle401.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);

            // Right mandible: the same eleven-column reset, followed by Rectangle301 to
            // Rectangle311.
            rgvRightMandible.Columns[0].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[1].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[2].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[3].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[4].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[5].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[6].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[7].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[8].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[9].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            rgvRightMandible.Columns[10].Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle301.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle302.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle303.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle304.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle305.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle306.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle307.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle308.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle309.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle310.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            Rectangle311.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            // Disables the combo boxes of teeth 101 to 110. Fe and Mobility are turned off here
            // only for 110, 106, 105, 102 and 101. Those of 109, 108, 107, 104 and 103 are set
            // only by the research block below, and PD and GI are disabled for all ten.
            rcbTooth110Fe.IsEnabled = false; rcbTooth110Mobility.IsEnabled = false;
            rcbTooth110PD.IsEnabled = false;
            rcbTooth110GI.IsEnabled = false;

            // 109, 108, 107, 104 and 103 lose only PD and GI here, so their Fe and Mobility
            // selectors keep their previous state unless the research block runs.
            rcbTooth109PD.IsEnabled = false;
            rcbTooth109GI.IsEnabled = false;

            rcbTooth108PD.IsEnabled = false;
            rcbTooth108GI.IsEnabled = false;
            rcbTooth107PD.IsEnabled = false;
            rcbTooth107GI.IsEnabled = false;

            rcbTooth106Fe.IsEnabled = false; rcbTooth106Mobility.IsEnabled = false;
            rcbTooth106PD.IsEnabled = false;
            rcbTooth106GI.IsEnabled = false;
            rcbTooth105Fe.IsEnabled = false; rcbTooth105Mobility.IsEnabled = false;
            rcbTooth105PD.IsEnabled = false;
            rcbTooth105GI.IsEnabled = false;

            rcbTooth104PD.IsEnabled = false;
            rcbTooth104GI.IsEnabled = false;
            rcbTooth103PD.IsEnabled = false;
            rcbTooth103GI.IsEnabled = false;

            rcbTooth102Fe.IsEnabled = false; rcbTooth102Mobility.IsEnabled = false;
            rcbTooth102PD.IsEnabled = false;
            rcbTooth102GI.IsEnabled = false;
            rcbTooth101Fe.IsEnabled = false; rcbTooth101Mobility.IsEnabled = false;
            rcbTooth101PD.IsEnabled = false;
            rcbTooth101GI.IsEnabled = false;


            // TreatmentDate is compared with the user's research date to decide whether the
            // research block runs.
            DateTime TreatmentDate;
            // An empty txtChartID is handled as a new chart. Non-empty text goes through new Guid,
            // which throws a FormatException for text that is not in a GUID format; text that
            // parses to Guid.Empty is handled like an empty box. Example: a saved chart's ID
            // selects txtCreationDate, and an empty box selects txtCurrentDate.
            if ((string.IsNullOrEmpty(txtChartID.Text) ? Guid.Empty : new Guid(txtChartID.Text)) != Guid.Empty)
            {
                // this is for edit
                TreatmentDate = CommonResource.ParseRdrDateTime(txtCreationDate.DateTimeText);
            }
            else
            {
                // this is for new add
                TreatmentDate = CommonResource.ParseRdrDateTime(txtCurrentDate.DateTimeText);
            }
            // DateTime.MinValue serves as the "no research date" marker. ResearchDateExist is only
            // ever set to true in this method, never back to false, so once any call sees a
            // research date the field stays true for later calls unless other code clears it.
            if (currentUser.CurrentUser.ResearchDate != DateTime.MinValue)
            {
                ResearchDateExist = true;
            }
            // The research block runs only when the user is flagged for research, a research date
            // exists, and that date is on or before the treatment date. The comparison includes
            // the time of day. When the block is skipped, the Fe and Mobility selectors of the
            // eighteen teeth keep their previous enabled state and borders.
            if (currentUser.CurrentUser.IsResearch && ResearchDateExist && currentUser.CurrentUser.ResearchDate <= TreatmentDate)
            {
                // Create the brush
                BrushConverter brush = new BrushConverter();
                // BrushConverter parses ARGB hex strings, and ConvertFrom returns object, hence
                // the casts. redBrush's #FF000000 is opaque black. Both brushes are used only in
                // the two else branches, for the non-highlighted state.
                Brush greenBrush = (Brush)brush.ConvertFrom("#FF898C95");
                Brush redBrush = (Brush)brush.ConvertFrom("#FF000000");

                //setting is checked and at least one is selected, it should color with red
                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsFESelectedTeeth && txtSpecies.Content.ToString() == "Canine" && rcbDentitionType.Text.ToString() == "Permanent")
                {
                    // Reached when the stored UserSetting has IsFESelectedTeeth set, the species
                    // label reads exactly Canine, and the dentition text reads exactly Permanent;
                    // string == is ordinal and case-sensitive. The setting is fetched with as, so
                    // a missing or differently typed entry gives null and the property access
                    // throws, as does a null txtSpecies.Content. The Fe selectors of eighteen
                    // teeth (103, 104, 107, 108, 109, their 200 counterparts, and 304/307/308/309
                    // and 404/407/408/409) get red borders.
                    rcbTooth103Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth104Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth107Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth108Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth109Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth203Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth204Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth207Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth208Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth209Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth304Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth307Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth308Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth309Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth404Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth407Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth408Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth409Fe.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);

                    // The same eighteen Fe selectors are enabled. This and the matching Mobility
                    // branch are the only places in the method that enable a combo box; every
                    // other one it touches is disabled.
                    rcbTooth103Fe.IsEnabled = true;
                    rcbTooth104Fe.IsEnabled = true;
                    rcbTooth107Fe.IsEnabled = true;
                    rcbTooth108Fe.IsEnabled = true;
                    rcbTooth109Fe.IsEnabled = true;
                    rcbTooth203Fe.IsEnabled = true;
                    rcbTooth204Fe.IsEnabled = true;
                    rcbTooth207Fe.IsEnabled = true;
                    rcbTooth208Fe.IsEnabled = true;
                    rcbTooth209Fe.IsEnabled = true;
                    rcbTooth304Fe.IsEnabled = true;
                    rcbTooth307Fe.IsEnabled = true;
                    rcbTooth308Fe.IsEnabled = true;
                    rcbTooth309Fe.IsEnabled = true;
                    rcbTooth404Fe.IsEnabled = true;
                    rcbTooth407Fe.IsEnabled = true;
                    rcbTooth408Fe.IsEnabled = true;
                    rcbTooth409Fe.IsEnabled = true;

                    // The four FE header TextBlocks (tbkFE to tbkFE3) turn red, matching the
                    // selector borders.
                    tbkFE.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red); tbkFE1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    tbkFE2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red); tbkFE3.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                }
                else
                {
                    // Non-highlighted state for a research user: the FE headers use redBrush and
                    // the selectors get greenBrush borders. This replaces any red highlight left
                    // by an earlier call in which the setting, species or dentition check passed.
                    tbkFE.Foreground = redBrush; tbkFE1.Foreground = redBrush; tbkFE2.Foreground = redBrush; tbkFE3.Foreground = redBrush;

                    rcbTooth103Fe.BorderBrush = greenBrush;
                    rcbTooth104Fe.BorderBrush = greenBrush;
                    rcbTooth107Fe.BorderBrush = greenBrush;
                    rcbTooth108Fe.BorderBrush = greenBrush;
                    rcbTooth109Fe.BorderBrush = greenBrush;
                    rcbTooth203Fe.BorderBrush = greenBrush;
                    rcbTooth204Fe.BorderBrush = greenBrush;
                    rcbTooth207Fe.BorderBrush = greenBrush;
                    rcbTooth208Fe.BorderBrush = greenBrush;
                    rcbTooth209Fe.BorderBrush = greenBrush;
                    rcbTooth304Fe.BorderBrush = greenBrush;
                    rcbTooth307Fe.BorderBrush = greenBrush;
                    rcbTooth308Fe.BorderBrush = greenBrush;
                    rcbTooth309Fe.BorderBrush = greenBrush;
                    rcbTooth404Fe.BorderBrush = greenBrush;
                    rcbTooth407Fe.BorderBrush = greenBrush;
                    rcbTooth408Fe.BorderBrush = greenBrush;
                    rcbTooth409Fe.BorderBrush = greenBrush;

                    // The eighteen Fe selectors are disabled, so without the setting or outside
                    // canine permanent dentition none of them can be edited.
                    rcbTooth103Fe.IsEnabled = false;
                    rcbTooth104Fe.IsEnabled = false;
                    rcbTooth107Fe.IsEnabled = false;
                    rcbTooth108Fe.IsEnabled = false;
                    rcbTooth109Fe.IsEnabled = false;
                    rcbTooth203Fe.IsEnabled = false;
                    rcbTooth204Fe.IsEnabled = false;
                    rcbTooth207Fe.IsEnabled = false;
                    rcbTooth208Fe.IsEnabled = false;
                    rcbTooth209Fe.IsEnabled = false;
                    rcbTooth304Fe.IsEnabled = false;
                    rcbTooth307Fe.IsEnabled = false;
                    rcbTooth308Fe.IsEnabled = false;
                    rcbTooth309Fe.IsEnabled = false;
                    rcbTooth404Fe.IsEnabled = false;
                    rcbTooth407Fe.IsEnabled = false;
                    rcbTooth408Fe.IsEnabled = false;
                    rcbTooth409Fe.IsEnabled = false;
                }

                // Mobility follows the same rule as Fe but is gated on IsMobilitySelectedTeeth,
                // with the same species and dentition check. UserSetting is looked up again, so
                // the two selector groups are highlighted independently of each other.
                if ((Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelectedTeeth && txtSpecies.Content.ToString() == "Canine" && rcbDentitionType.Text.ToString() == "Permanent")
                {

                    // Red borders for the Mobility selectors of the same eighteen teeth used for
                    // Fe.
                    rcbTooth103Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth104Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth107Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth108Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth109Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth203Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth204Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth207Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth208Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth209Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth304Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth307Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth308Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth309Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth404Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth407Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth408Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    rcbTooth409Mobility.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);


                    // Enables those eighteen Mobility selectors. The later disabling pass skips
                    // them, so they stay enabled when the method returns.
                    rcbTooth103Mobility.IsEnabled = true;
                    rcbTooth104Mobility.IsEnabled = true;
                    rcbTooth107Mobility.IsEnabled = true;
                    rcbTooth108Mobility.IsEnabled = true;
                    rcbTooth109Mobility.IsEnabled = true;
                    rcbTooth203Mobility.IsEnabled = true;
                    rcbTooth204Mobility.IsEnabled = true;
                    rcbTooth207Mobility.IsEnabled = true;
                    rcbTooth208Mobility.IsEnabled = true;
                    rcbTooth209Mobility.IsEnabled = true;
                    rcbTooth304Mobility.IsEnabled = true;
                    rcbTooth307Mobility.IsEnabled = true;
                    rcbTooth308Mobility.IsEnabled = true;
                    rcbTooth309Mobility.IsEnabled = true;
                    rcbTooth404Mobility.IsEnabled = true;
                    rcbTooth407Mobility.IsEnabled = true;
                    rcbTooth408Mobility.IsEnabled = true;
                    rcbTooth409Mobility.IsEnabled = true;

                    // The four Mobility header TextBlocks turn red alongside the highlighted
                    // selectors.
                    tbkMobility.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red); tbkMobility1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    tbkMobility2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red); tbkMobility3.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                }
                else
                {
                    // Non-highlighted Mobility state: headers in redBrush, selector borders in
                    // greenBrush.
                    tbkMobility.Foreground = redBrush; tbkMobility1.Foreground = redBrush; tbkMobility2.Foreground = redBrush; tbkMobility3.Foreground = redBrush;

                    rcbTooth103Mobility.BorderBrush = greenBrush;
                    rcbTooth104Mobility.BorderBrush = greenBrush;
                    rcbTooth107Mobility.BorderBrush = greenBrush;
                    rcbTooth108Mobility.BorderBrush = greenBrush;
                    rcbTooth109Mobility.BorderBrush = greenBrush;
                    rcbTooth203Mobility.BorderBrush = greenBrush;
                    rcbTooth204Mobility.BorderBrush = greenBrush;
                    rcbTooth207Mobility.BorderBrush = greenBrush;
                    rcbTooth208Mobility.BorderBrush = greenBrush;
                    rcbTooth209Mobility.BorderBrush = greenBrush;
                    rcbTooth304Mobility.BorderBrush = greenBrush;
                    rcbTooth307Mobility.BorderBrush = greenBrush;
                    rcbTooth308Mobility.BorderBrush = greenBrush;
                    rcbTooth309Mobility.BorderBrush = greenBrush;
                    rcbTooth404Mobility.BorderBrush = greenBrush;
                    rcbTooth407Mobility.BorderBrush = greenBrush;
                    rcbTooth408Mobility.BorderBrush = greenBrush;
                    rcbTooth409Mobility.BorderBrush = greenBrush;

                    // Disables the eighteen Mobility selectors in the non-highlighted case.
                    rcbTooth103Mobility.IsEnabled = false;
                    rcbTooth104Mobility.IsEnabled = false;
                    rcbTooth107Mobility.IsEnabled = false;
                    rcbTooth108Mobility.IsEnabled = false;
                    rcbTooth109Mobility.IsEnabled = false;
                    rcbTooth203Mobility.IsEnabled = false;
                    rcbTooth204Mobility.IsEnabled = false;
                    rcbTooth207Mobility.IsEnabled = false;
                    rcbTooth208Mobility.IsEnabled = false;
                    rcbTooth209Mobility.IsEnabled = false;
                    rcbTooth304Mobility.IsEnabled = false;
                    rcbTooth307Mobility.IsEnabled = false;
                    rcbTooth308Mobility.IsEnabled = false;
                    rcbTooth309Mobility.IsEnabled = false;
                    rcbTooth404Mobility.IsEnabled = false;
                    rcbTooth407Mobility.IsEnabled = false;
                    rcbTooth408Mobility.IsEnabled = false;
                    rcbTooth409Mobility.IsEnabled = false;
                }
            }

            // From here on, every Diagnosis and Procedure button and the remaining combo boxes of
            // the 200, 300 and 400 teeth are disabled. None of these statements touch the Fe or
            // Mobility selectors of the eighteen teeth, so the research block's result survives
            // this later pass; adding those selectors here would override it.
            btn110Diagnosis.IsEnabled = false; btn110Procedure.IsEnabled = false;
            btn109Diagnosis.IsEnabled = false; btn109Procedure.IsEnabled = false;
            btn108Diagnosis.IsEnabled = false; btn108Procedure.IsEnabled = false;
            btn107Diagnosis.IsEnabled = false; btn107Procedure.IsEnabled = false;
            btn106Diagnosis.IsEnabled = false; btn106Procedure.IsEnabled = false;
            btn105Diagnosis.IsEnabled = false; btn105Procedure.IsEnabled = false;
            btn104Diagnosis.IsEnabled = false; btn104Procedure.IsEnabled = false;
            btn103Diagnosis.IsEnabled = false; btn103Procedure.IsEnabled = false;
            btn102Diagnosis.IsEnabled = false; btn102Procedure.IsEnabled = false;
            btn101Diagnosis.IsEnabled = false; btn101Procedure.IsEnabled = false;

            // Teeth 201 to 210 mirror 101 to 110: Fe and Mobility are disabled only for 210, 206,
            // 205, 202 and 201, and PD and GI for all ten.
            rcbTooth210Fe.IsEnabled = false; rcbTooth210Mobility.IsEnabled = false;
            rcbTooth210PD.IsEnabled = false;
            rcbTooth210GI.IsEnabled = false;

            // 209, 208, 207, 204 and 203 lose only PD and GI, leaving their Fe and Mobility
            // selectors to the research block.
            rcbTooth209PD.IsEnabled = false;
            rcbTooth209GI.IsEnabled = false;

            rcbTooth208PD.IsEnabled = false;
            rcbTooth208GI.IsEnabled = false;

            rcbTooth207PD.IsEnabled = false;
            rcbTooth207GI.IsEnabled = false;

            rcbTooth206Fe.IsEnabled = false; rcbTooth206Mobility.IsEnabled = false;
            rcbTooth206PD.IsEnabled = false;
            rcbTooth206GI.IsEnabled = false;

            rcbTooth205Fe.IsEnabled = false; rcbTooth205Mobility.IsEnabled = false;
            rcbTooth205PD.IsEnabled = false;
            rcbTooth205GI.IsEnabled = false;

            rcbTooth204PD.IsEnabled = false;
            rcbTooth204GI.IsEnabled = false;

            rcbTooth203PD.IsEnabled = false;
            rcbTooth203GI.IsEnabled = false;

            rcbTooth202Fe.IsEnabled = false; rcbTooth202Mobility.IsEnabled = false;
            rcbTooth202PD.IsEnabled = false;
            rcbTooth202GI.IsEnabled = false;

            rcbTooth201Fe.IsEnabled = false; rcbTooth201Mobility.IsEnabled = false;
            rcbTooth201PD.IsEnabled = false;
            rcbTooth201GI.IsEnabled = false;

            // Diagnosis and Procedure buttons for teeth 201 to 210 are disabled, two per tooth.
            btn210Diagnosis.IsEnabled = false; btn210Procedure.IsEnabled = false;
            btn209Diagnosis.IsEnabled = false; btn209Procedure.IsEnabled = false;
            btn208Diagnosis.IsEnabled = false; btn208Procedure.IsEnabled = false;
            btn207Diagnosis.IsEnabled = false; btn207Procedure.IsEnabled = false;
            btn206Diagnosis.IsEnabled = false; btn206Procedure.IsEnabled = false;
            btn205Diagnosis.IsEnabled = false; btn205Procedure.IsEnabled = false;
            btn204Diagnosis.IsEnabled = false; btn204Procedure.IsEnabled = false;
            btn203Diagnosis.IsEnabled = false; btn203Procedure.IsEnabled = false;
            btn202Diagnosis.IsEnabled = false; btn202Procedure.IsEnabled = false;
            btn201Diagnosis.IsEnabled = false; btn201Procedure.IsEnabled = false;

            // For teeth 301 to 311, Fe and Mobility are disabled for 311, 310, 306, 305, 303, 302
            // and 301. 309, 308, 307 and 304 keep theirs for the research block, and PD and GI are
            // disabled for all eleven.
            rcbTooth311Fe.IsEnabled = false; rcbTooth311Mobility.IsEnabled = false;
            rcbTooth311PD.IsEnabled = false;
            rcbTooth311GI.IsEnabled = false;

            rcbTooth310Fe.IsEnabled = false; rcbTooth310Mobility.IsEnabled = false;
            rcbTooth310PD.IsEnabled = false;
            rcbTooth310GI.IsEnabled = false;

            // 309, 308 and 307 lose only PD and GI here; 304 is handled the same way further down.
            rcbTooth309PD.IsEnabled = false;
            rcbTooth309GI.IsEnabled = false;

            rcbTooth308PD.IsEnabled = false;
            rcbTooth308GI.IsEnabled = false;

            rcbTooth307PD.IsEnabled = false;
            rcbTooth307GI.IsEnabled = false;

            rcbTooth306Fe.IsEnabled = false; rcbTooth306Mobility.IsEnabled = false;
            rcbTooth306PD.IsEnabled = false;
            rcbTooth306GI.IsEnabled = false;

            rcbTooth305Fe.IsEnabled = false; rcbTooth305Mobility.IsEnabled = false;
            rcbTooth305PD.IsEnabled = false;
            rcbTooth305GI.IsEnabled = false;

            rcbTooth304PD.IsEnabled = false;
            rcbTooth304GI.IsEnabled = false;

            rcbTooth303Fe.IsEnabled = false; rcbTooth303Mobility.IsEnabled = false;
            rcbTooth303PD.IsEnabled = false;
            rcbTooth303GI.IsEnabled = false;

            rcbTooth302Fe.IsEnabled = false; rcbTooth302Mobility.IsEnabled = false;
            rcbTooth302PD.IsEnabled = false;
            rcbTooth302GI.IsEnabled = false;

            rcbTooth301Fe.IsEnabled = false; rcbTooth301Mobility.IsEnabled = false;
            rcbTooth301PD.IsEnabled = false;
            rcbTooth301GI.IsEnabled = false;

            // Disables the Diagnosis and Procedure buttons of all eleven teeth 301 to 311.
            btn311Diagnosis.IsEnabled = false; btn311Procedure.IsEnabled = false;
            btn310Diagnosis.IsEnabled = false; btn310Procedure.IsEnabled = false;
            btn309Diagnosis.IsEnabled = false; btn309Procedure.IsEnabled = false;
            btn308Diagnosis.IsEnabled = false; btn308Procedure.IsEnabled = false;
            btn307Diagnosis.IsEnabled = false; btn307Procedure.IsEnabled = false;
            btn306Diagnosis.IsEnabled = false; btn306Procedure.IsEnabled = false;
            btn305Diagnosis.IsEnabled = false; btn305Procedure.IsEnabled = false;
            btn304Diagnosis.IsEnabled = false; btn304Procedure.IsEnabled = false;
            btn303Diagnosis.IsEnabled = false; btn303Procedure.IsEnabled = false;
            btn302Diagnosis.IsEnabled = false; btn302Procedure.IsEnabled = false;
            btn301Diagnosis.IsEnabled = false; btn301Procedure.IsEnabled = false;

            // Teeth 401 to 411 follow the same pattern as the 300s: Fe and Mobility are disabled
            // for 411, 410, 406, 405, 403, 402 and 401, and PD and GI for all eleven.
            rcbTooth411Fe.IsEnabled = false; rcbTooth411Mobility.IsEnabled = false;
            rcbTooth411PD.IsEnabled = false;
            rcbTooth411GI.IsEnabled = false;

            rcbTooth410Fe.IsEnabled = false; rcbTooth410Mobility.IsEnabled = false;
            rcbTooth410PD.IsEnabled = false;
            rcbTooth410GI.IsEnabled = false;

            // 409, 408, 407 and 404 lose only PD and GI, leaving their Fe and Mobility selectors
            // as set by the research block or by earlier state.
            rcbTooth409PD.IsEnabled = false;
            rcbTooth409GI.IsEnabled = false;

            rcbTooth408PD.IsEnabled = false;
            rcbTooth408GI.IsEnabled = false;

            rcbTooth407PD.IsEnabled = false;
            rcbTooth407GI.IsEnabled = false;

            rcbTooth406Fe.IsEnabled = false; rcbTooth406Mobility.IsEnabled = false;
            rcbTooth406PD.IsEnabled = false;
            rcbTooth406GI.IsEnabled = false;

            rcbTooth405Fe.IsEnabled = false; rcbTooth405Mobility.IsEnabled = false;
            rcbTooth405PD.IsEnabled = false;
            rcbTooth405GI.IsEnabled = false;

            rcbTooth404PD.IsEnabled = false;
            rcbTooth404GI.IsEnabled = false;

            rcbTooth403Fe.IsEnabled = false; rcbTooth403Mobility.IsEnabled = false;
            rcbTooth403PD.IsEnabled = false;
            rcbTooth403GI.IsEnabled = false;

            rcbTooth402Fe.IsEnabled = false; rcbTooth402Mobility.IsEnabled = false;
            rcbTooth402PD.IsEnabled = false;
            rcbTooth402GI.IsEnabled = false;

            rcbTooth401Fe.IsEnabled = false; rcbTooth401Mobility.IsEnabled = false;
            rcbTooth401PD.IsEnabled = false;
            rcbTooth401GI.IsEnabled = false;

            // Last step: the Diagnosis and Procedure buttons of teeth 401 to 411 are disabled.
            // None of the buttons in this method are ever enabled, whatever the research settings.
            btn411Diagnosis.IsEnabled = false; btn411Procedure.IsEnabled = false;
            btn410Diagnosis.IsEnabled = false; btn410Procedure.IsEnabled = false;
            btn409Diagnosis.IsEnabled = false; btn409Procedure.IsEnabled = false;
            btn408Diagnosis.IsEnabled = false; btn408Procedure.IsEnabled = false;
            btn407Diagnosis.IsEnabled = false; btn407Procedure.IsEnabled = false;
            btn406Diagnosis.IsEnabled = false; btn406Procedure.IsEnabled = false;
            btn405Diagnosis.IsEnabled = false; btn405Procedure.IsEnabled = false;
            btn404Diagnosis.IsEnabled = false; btn404Procedure.IsEnabled = false;
            btn403Diagnosis.IsEnabled = false; btn403Procedure.IsEnabled = false;
            btn402Diagnosis.IsEnabled = false; btn402Procedure.IsEnabled = false;
            btn401Diagnosis.IsEnabled = false; btn401Procedure.IsEnabled = false;
        }


    }
}
