// Stand-in for Telerik UI for WPF: ImageToolsSection, a titled group of ImageToolItem buttons.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class ImageToolsSection : HeaderedItemsControl
    {
        public ImageToolsSection()
        {
            Template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(
                "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType='HeaderedItemsControl'>" +
                "<StackPanel Margin='0,0,0,8'><ContentPresenter ContentSource='Header' Margin='0,0,0,4' TextElement.FontWeight='Bold'/><ItemsPresenter/></StackPanel>" +
                "</ControlTemplate>");
        }
    }
}
