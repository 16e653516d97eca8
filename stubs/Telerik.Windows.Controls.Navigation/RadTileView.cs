// Stand-in for Telerik UI for WPF: RadTileView, a selector that lays its RadTileViewItem tiles out in ColumnsCount columns.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class RadTileView : ListBox
    {
        public static readonly RoutedEvent SelectedEvent = EventManager.RegisterRoutedEvent("Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadTileView));

        public static readonly DependencyProperty ColumnsCountProperty = DependencyProperty.Register(nameof(ColumnsCount), typeof(int), typeof(RadTileView),
            new PropertyMetadata(0));

        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(RadTileView));

        public static readonly DependencyProperty MaximizeModeProperty = DependencyProperty.Register(nameof(MaximizeMode), typeof(TileViewMaximizeMode), typeof(RadTileView),
            new PropertyMetadata(TileViewMaximizeMode.ZeroOrOne));

        public static readonly DependencyProperty PreservePositionWhenMaximizedProperty = DependencyProperty.Register(nameof(PreservePositionWhenMaximized), typeof(bool), typeof(RadTileView));

        public RadTileView()
        {
            var grid = new FrameworkElementFactory(typeof(UniformGrid));
            grid.SetBinding(UniformGrid.ColumnsProperty, new Binding(nameof(ColumnsCount)) { Source = this });
            ItemsPanel = new ItemsPanelTemplate(grid);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }

        /// <summary>Number of tile columns; 0 lets the tiles form a square.</summary>
        public int ColumnsCount
        {
            get => (int)GetValue(ColumnsCountProperty);
            set => SetValue(ColumnsCountProperty, value);
        }

        /// <summary>Template of a tile's body; ItemTemplate is the template of its header.</summary>
        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        /// <summary>
        /// In this stub MaximizeMode is only stored and no tile is ever maximized, unlike Telerik's
        /// RadTileView, where this mode governs whether and how tiles maximize.
        /// </summary>
        public TileViewMaximizeMode MaximizeMode
        {
            get => (TileViewMaximizeMode)GetValue(MaximizeModeProperty);
            set => SetValue(MaximizeModeProperty, value);
        }

        /// <summary>
        /// Only stored in this stub, since no tile maximizes here; in Telerik's RadTileView it
        /// decides where a maximized tile is placed.
        /// </summary>
        public bool PreservePositionWhenMaximized
        {
            get => (bool)GetValue(PreservePositionWhenMaximizedProperty);
            set => SetValue(PreservePositionWhenMaximizedProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadTileViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTileViewItem;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is RadTileViewItem tile && !ReferenceEquals(tile, item))
            {
                tile.Header = item;
                tile.HeaderTemplate = ItemTemplate;
                tile.Content = item;
                tile.ContentTemplate = ContentTemplate;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.AddedItems.Count > 0) RaiseEvent(new RoutedEventArgs(SelectedEvent, this));
        }
    }
}
