/*
 * Marks the tooth a user clicked on the dental chart by colouring that tooth's column in one of
 * two jaw grids. The click arrives as a command parameter. After a network check, two view-model
 * fields are emptied and the button's Name selects one branch of a long if/else chain. Left-grid
 * branches repaint every column of rgvLeftMaxilla and every numbered outline rectangle, and
 * right-grid branches repaint rgvRightMaxilla only. The selected tooth is kept nowhere but in the
 * view's brushes, and the method writes straight into WPF elements, so it needs to run on the
 * view's UI thread with the view loaded.
 */
using EVVETIA.Objects;
using System.Linq.Expressions;
using EVVETIA.Win.Properties;
using System.Xml.Serialization;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.ViewModels.Base;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using EVVETIA.Win.Views;


namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// The parameter arrives as an object because it is passed in as a command parameter. It is
        /// expected to be the RadPathButton that was clicked.
        /// </summary>
        private void HighlightColumn(object searchText)
        {
            // The cast assumes the view is always an _AddDentalChart. Any other view type throws
            // InvalidCastException here, before the connection check runs.
            var view = (_AddDentalChart)this.View;
            // When no connection is available, the user gets the no-connection notice and nothing
            // else happens. The fields and grid colors keep their previous state.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                // Returning here also skips the RadPathButton test, so a click with no connection
                // shows the notice even when the parameter is not a button at all.
                return;
            }

            // Both fields are cleared on every click that gets past the connection check, even
            // when the parameter is not a RadPathButton or its name matches no branch below. When
            // there is no connection, the early return leaves them as they were.
            pListType = string.Empty;
            // This method never writes anything into pListType or pButtionname except empty
            // strings, so after a click they stay empty until some other member of the class
            // assigns them.
            pButtionname = string.Empty;
            // A click only has an effect when the command parameter is a RadPathButton. Any other
            // object, or null, becomes null here and the method ends without touching the chart.
            var button = searchText as RadPathButton;
            // A RadPathButton whose Name is null matches no branch, because each test is a plain
            // string equality, and it ends the same way as an unknown name.
            if (button != null)
            {

                // Buttons are told apart only by their Name string, so renaming a button in the
                // view silently turns its click into a no-op. Each branch paints one column Tomato
                // and every other column of the same grid White, so only one column stays marked.
                // A fresh brush is created for every assignment.
                if (button.Name == "btn110RadPathButton")
                {
                    // The left upper jaw grid is indexed in reverse of the button numbers. Button
                    // 110 marks column 0, button 109 column 1, and so on down to button 101, which
                    // marks column 9. Column index = 110 - tooth number, so 104 gives 6.
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.Tomato);
                    // Indexing by position needs rgvLeftMaxilla to have at least ten columns. With
                    // fewer, a Columns[n] access throws partway through the branch, and the
                    // assignments already made stay in place.
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    // Only the left upper jaw buttons also recolor an outline. The rectangle
                    // sharing the button's number gets the Tomato stroke, and the other nine go
                    // back to White.
                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.Tomato);
                    // Strokes and column backgrounds are set in the same branch, so after any
                    // left-jaw click the outline and the grid column both point at the same tooth.
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn109RadPathButton")
                {
                    // Button 109 gives 110 - 109 = 1, so column 1 is the Tomato one, and column 0,
                    // which button 110 marks, is reset to White.
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    // Rectangle110 goes back to White here, and that is how moving from tooth 110
                    // to 109 clears the old outline. No branch reads the current colours first, so
                    // the result depends only on the button clicked now.
                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn108RadPathButton")
                {
                    // Button 108 gives 110 - 108 = 2, so column 2 turns Tomato and columns 0 and 1
                    // turn White.
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn107RadPathButton")
                {
                    // Button 107 gives 110 - 107 = 3.
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn106RadPathButton")
                {
                    // Within a branch the White assignments are not in index order, but that order
                    // does not matter. Every column gets set exactly once, and the one chosen
                    // column is always the Tomato one.
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn105RadPathButton")
                {
                    // Button 105 gives 110 - 105 = 5, and its outline is Rectangle105, set further
                    // down in this branch.
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn104RadPathButton")
                {
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn103RadPathButton")
                {
                    // Button 103 gives 110 - 103 = 7. Column 4 is reset before column 2 and column
                    // 3 after column 6, and this leaves the same painted result as index order.
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn102RadPathButton")
                {
                    // Button 102 gives 110 - 102 = 8, the second to last of the ten columns.
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.Tomato);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn101RadPathButton")
                {
                    view.rgvLeftMaxilla.Columns[9].Background = new SolidColorBrush(Colors.Tomato);
                    view.rgvLeftMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvLeftMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);

                    view.Rectangle110.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle109.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle108.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle107.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle106.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle105.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle104.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle103.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle102.Stroke = new SolidColorBrush(Colors.White);
                    view.Rectangle101.Stroke = new SolidColorBrush(Colors.Tomato);
                }
                else if (button.Name == "btn201RadPathButton")
                {
                    // Button 201 marks column 0 of the right grid, the mirror of 101's column 9.
                    view.rgvRightMaxilla.Columns[1].Background = new SolidColorBrush(Colors.White);
                    // The right grid counts up from its first column, with column = tooth number -
                    // 201. That runs the opposite way from the left grid's 110 - tooth number.
                    view.rgvRightMaxilla.Columns[0].Background = new SolidColorBrush(Colors.Tomato);
                    // Right-grid branches touch neither rgvLeftMaxilla nor the rectangles. A left
                    // column and its outline marked by an earlier click therefore stay Tomato next
                    // to the right grid's mark.
                    view.rgvRightMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);
                }
                else if (button.Name == "btn202RadPathButton")
                {
                    // Button 202 gives 202 - 201 = 1.
                    view.rgvRightMaxilla.Columns[1].Background = new SolidColorBrush(Colors.Tomato);
                    // Column 0, which button 201 marks, goes back to White here, so the right grid
                    // keeps a single Tomato column.
                    view.rgvRightMaxilla.Columns[0].Background = new SolidColorBrush(Colors.White);
                    // Only the names for 201 and 202 reach a right-grid branch, so columns 2 to 9
                    // of the right grid are only ever set to White by this method. A button with
                    // any other name skips every branch after the fields have been cleared.
                    view.rgvRightMaxilla.Columns[2].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[3].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[4].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[5].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[6].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[7].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[8].Background = new SolidColorBrush(Colors.White);
                    view.rgvRightMaxilla.Columns[9].Background = new SolidColorBrush(Colors.White);
                }
            }
        }
    }
}
