// Stand-in for Telerik UI for WPF: GridViewBoundColumnBase, a RadGridView column bound to a member of the row's item through DataMemberBinding.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public abstract class GridViewBoundColumnBase : GridViewColumn
    {
        private Binding dataMemberBinding;

        /// <summary>The binding to the item's member that the cell shows (and edits); it also sets the sort member.</summary>
        public Binding DataMemberBinding
        {
            get => dataMemberBinding;
            set
            {
                dataMemberBinding = value;
                if (value?.Path != null && string.IsNullOrEmpty(SortMemberPath)) SortMemberPath = value.Path.Path;
            }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || CellTemplateSelector != null || DataMemberBinding == null) return base.GenerateElement(cell, dataItem);
            var text = new TextBlock { Margin = new Thickness(2, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, CopyOf(DataMemberBinding, BindingMode.OneWay));
            return text;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (CellEditingTemplate != null || CellEditingTemplateSelector != null || DataMemberBinding == null) return base.GenerateEditingElement(cell, dataItem);
            // This stub always edits a cell in a plain TextBox, whatever the member's type, while
            // Telerik's data column chooses its editor by data type, such as a check box for bool.
            var box = new TextBox { BorderThickness = new Thickness(0) };
            box.SetBinding(TextBox.TextProperty, CopyOf(DataMemberBinding, BindingMode.TwoWay));
            return box;
        }

        private static Binding CopyOf(Binding source, BindingMode mode) => new Binding
        {
            Path = source.Path,
            Converter = source.Converter,
            ConverterParameter = source.ConverterParameter,
            ConverterCulture = source.ConverterCulture,
            StringFormat = source.StringFormat,
            TargetNullValue = source.TargetNullValue,
            FallbackValue = source.FallbackValue,
            Mode = mode,
            UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
        };
    }
}
