// Stand-in for Telerik UI for WPF: RadTileViewItem, a tile of RadTileView with a header above its content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadTileViewItem : ListBoxItem
    {
        public static readonly DependencyProperty HeaderProperty = HeaderedContentControl.HeaderProperty.AddOwner(typeof(RadTileViewItem));

        public static readonly DependencyProperty HeaderTemplateProperty = HeaderedContentControl.HeaderTemplateProperty.AddOwner(typeof(RadTileViewItem));

        private static readonly ControlTemplate DefaultTemplate = BuildTemplate();

        public RadTileViewItem()
        {
            Template = DefaultTemplate;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        /// <summary>The tile's place in its tile view: its index and, from the view's ColumnsCount, its row and column.</summary>
        public TileViewItemPosition Position
        {
            get
            {
                var view = ItemsControl.ItemsControlFromItemContainer(this) as RadTileView;
                if (view == null) return new TileViewItemPosition(-1, -1, -1);
                int index = view.ItemContainerGenerator.IndexFromContainer(this);
                int columns = view.ColumnsCount > 0 ? view.ColumnsCount : System.Math.Max(1, (int)System.Math.Ceiling(System.Math.Sqrt(view.Items.Count)));
                return index < 0 ? new TileViewItemPosition(-1, -1, -1) : new TileViewItemPosition(index, index / columns, index % columns);
            }
        }

        /// <summary>
        /// The stub's template is only a gray-bordered header above the content. Unlike Telerik's
        /// tiles, which can be maximized, minimized and restored, it has no maximize or minimize
        /// button and no tile states.
        /// </summary>
        private static ControlTemplate BuildTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(Border.MarginProperty, new Thickness(2));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            header.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            header.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(HeaderTemplateProperty));
            header.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 2, 4, 2));
            dock.AppendChild(header);
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            dock.AppendChild(content);
            border.AppendChild(dock);
            return new ControlTemplate(typeof(RadTileViewItem)) { VisualTree = border };
        }
    }
}
