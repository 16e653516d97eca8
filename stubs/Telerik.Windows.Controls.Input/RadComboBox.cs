// Stand-in for Telerik UI for WPF: RadComboBox, a WPF combo box whose items are RadComboBoxItem containers.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
        /// <summary>True while the pointer is over the box.</summary>
        public bool IsHighlighted => IsMouseOver;

        /// <summary>The text the selection box shows: the typed text when editable, else the selected item's text.</summary>
        public string SelectionBoxText => IsEditable ? Text ?? string.Empty : SelectionBoxItem?.ToString() ?? string.Empty;

        /// <summary>Leaves no item selected and, when editable, empties the typed text.</summary>
        public void ClearSelection()
        {
            SelectedIndex = -1;
            if (IsEditable) Text = string.Empty;
        }

        /// <summary>Selects part of the text in the editable box; does nothing when the box is not editable.</summary>
        public void Select(int start, int length)
        {
            if (Template?.FindName("PART_EditableTextBox", this) is TextBox box)
            {
                start = System.Math.Max(0, System.Math.Min(start, box.Text.Length));
                box.Select(start, System.Math.Max(0, System.Math.Min(length, box.Text.Length - start)));
            }
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadComboBoxItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadComboBoxItem;
    }
}
