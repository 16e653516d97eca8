/*
 * A dental chart control that hosts an image editor, starts its resize tool on load, and on save
 * writes the current image as PNG into memory and copies it into a byte array.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging.FormatProviders;
using Telerik.Windows.Media.Imaging.Tools;

namespace EVVETIA.Win.Views.Partial.Patient {
    /// <summary>
    /// Interaction logic for _DentalChart.xaml
    /// </summary>
    public partial class _DentalChart : UserControl {
        public _DentalChart() {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // Runs only after the control has loaded, so the editor inside ImageEditorUI exists
            // when the tool is started.
            this.ImageEditorUI.ImageEditor.ExecuteTool(new ResizeTool());
        }

        private void btnsave_Click(object sender, RoutedEventArgs e) {
            byte[] destByte = null;
            IImageFormatProvider provider = ImageFormatProviderManager.GetFormatProviderByExtension(".png");

            using (MemoryStream ms = new MemoryStream()) {
                provider.Export(ImageEditorUI.Image, ms);
                // Both the array size and the count passed to Read are ints, so longer output
                // would overflow the casts below.
                if (ms.Length > Int32.MaxValue) {
                    throw new ApplicationException("Image is too large.");
                }
                destByte = new byte[ms.Length];
                // Export leaves the position at the end, so without rewinding Read would return no
                // bytes.
                ms.Position = 0;
                ms.Read(destByte, 0, (int)ms.Length);
            }
        }
    }
}
