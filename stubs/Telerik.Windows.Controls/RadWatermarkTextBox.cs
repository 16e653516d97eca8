// Stand-in for Telerik UI for WPF: RadWatermarkTextBox, a text box that shows WatermarkContent while it is empty and unfocused.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadWatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkContentProperty = DependencyProperty.Register(nameof(WatermarkContent), typeof(object), typeof(RadWatermarkTextBox),
            new PropertyMetadata(null, (d, e) => ((RadWatermarkTextBox)d).UpdateWatermark()));

        private WatermarkAdorner adorner;

        public RadWatermarkTextBox()
        {
            Loaded += (s, e) => UpdateWatermark();
            GotKeyboardFocus += (s, e) => UpdateWatermark();
            LostKeyboardFocus += (s, e) => UpdateWatermark();
            IsVisibleChanged += (s, e) => UpdateWatermark();
        }

        /// <summary>Text or element shown in the box while it holds no text and has no keyboard focus.</summary>
        public object WatermarkContent
        {
            get => GetValue(WatermarkContentProperty);
            set => SetValue(WatermarkContentProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            UpdateWatermark();
        }

        private void UpdateWatermark()
        {
            bool show = WatermarkContent != null && string.IsNullOrEmpty(Text) && !IsKeyboardFocusWithin && IsVisible;
            var layer = AdornerLayer.GetAdornerLayer(this);
            // Where no adorner layer sits above the box, as when it has no AdornerDecorator or
            // window template above it, this stub shows no watermark at all. Telerik's
            // RadWatermarkTextBox draws the watermark inside its own control template, so it does
            // not depend on an adorner layer.
            if (layer == null) return;
            if (show && adorner == null)
            {
                adorner = new WatermarkAdorner(this, WatermarkContent);
                layer.Add(adorner);
            }
            else if (!show && adorner != null)
            {
                adorner.Release();
                layer.Remove(adorner);
                adorner = null;
            }
            else if (show)
            {
                adorner.SetContent(WatermarkContent);
            }
        }

        private sealed class WatermarkAdorner : Adorner
        {
            private readonly ContentPresenter presenter = new ContentPresenter { IsHitTestVisible = false, Opacity = 0.55, VerticalAlignment = VerticalAlignment.Center };

            public WatermarkAdorner(RadWatermarkTextBox box, object content) : base(box)
            {
                IsHitTestVisible = false;
                presenter.Margin = new Thickness(box.Padding.Left + box.BorderThickness.Left + 3, 0, 0, 0);
                SetContent(content);
                AddVisualChild(presenter);
            }

            // The watermark element (text or a named element) is shown by one adorner at a time, and given back on Release.
            public void SetContent(object content) => presenter.Content = content;

            public void Release()
            {
                presenter.Content = null;
                RemoveVisualChild(presenter);
            }

            protected override int VisualChildrenCount => 1;

            protected override Visual GetVisualChild(int index) => presenter;

            protected override Size MeasureOverride(Size constraint)
            {
                presenter.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                presenter.Arrange(new Rect(finalSize));
                return finalSize;
            }
        }
    }
}
