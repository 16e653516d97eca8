// Stand-in for Telerik UI for WPF: RadGridView, a WPF data grid with GridViewRow rows, a GridViewScrollViewer and the RowLoaded event.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class RadGridView : GridViewDataControl
    {
        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(RadGridView),
            new PropertyMetadata(true));

        private static ControlTemplate defaultTemplate;

        public RadGridView()
        {
            Template = defaultTemplate ?? (defaultTemplate = (ControlTemplate)((ResourceDictionary)Application.LoadComponent(
                new Uri("/Telerik.Windows.Controls.GridView;component/Themes/RadGridView.xaml", UriKind.Relative)))["RadGridViewTemplate"]);
        }

        /// <summary>Raised once a row has been loaded into the grid with its item.</summary>
        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        /// <summary>Whether the group panel (drag a column header here to group) would be shown; grouping by dragging is not offered by the stand-in.</summary>
        public bool ShowGroupPanel
        {
            get => (bool)GetValue(ShowGroupPanelProperty);
            set => SetValue(ShowGroupPanelProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            base.OnAutoGeneratingColumn(e);
            if (e.Cancel || e.Column is GridViewColumn) return;
            e.Column = new GridViewDataColumn
            {
                Header = e.Column.Header,
                IsReadOnly = e.Column.IsReadOnly,
                DataMemberBinding = new System.Windows.Data.Binding(e.PropertyName),
            };
        }

        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            base.OnLoadingRow(e);
            var row = e.Row;
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (row.Item != null && ReferenceEquals(ItemsControlFromItemContainer(row), this))
                    RowLoaded?.Invoke(this, new RowLoadedEventArgs(row as GridViewRowItem, row.Item));
            }));
        }
    }
}
