// Stand-in for RTFEditor.RTFBox (RTFEditor control library): a rich-text editor - a formatting toolbar over a WPF
// RichTextBox - that loads and saves its content as RTF and gives its plain text.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace RTFEditor
{
    public class RTFBox : UserControl
    {
        private readonly RichTextBox editor;
        private readonly ToolBar toolBar;

        public RTFBox()
        {
            this.editor = new RichTextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            };
            this.toolBar = new ToolBar();
            this.AddButton("B", EditingCommands.ToggleBold, FontWeights.Bold, FontStyles.Normal);
            this.AddButton("I", EditingCommands.ToggleItalic, FontWeights.Normal, FontStyles.Italic);
            this.AddButton("U", EditingCommands.ToggleUnderline, FontWeights.Normal, FontStyles.Normal);
            this.toolBar.Items.Add(new Separator());
            this.AddButton("\u2022", EditingCommands.ToggleBullets, FontWeights.Normal, FontStyles.Normal);
            this.AddButton("1.", EditingCommands.ToggleNumbering, FontWeights.Normal, FontStyles.Normal);

            var panel = new DockPanel();
            DockPanel.SetDock(this.toolBar, Dock.Top);
            panel.Children.Add(this.toolBar);
            panel.Children.Add(this.editor);
            this.Content = panel;
            this.GotKeyboardFocus += (sender, e) =>
            {
                if (e.NewFocus == this)
                {
                    this.editor.Focus();
                }
            };
        }

        /// <summary>The plain text of the document (an empty document gives a line break).</summary>
        public string text => this.WholeDocument().Text;

        /// <summary>The document as RTF.</summary>
        public string GetRTF()
        {
            using (var stream = new MemoryStream())
            {
                this.WholeDocument().Save(stream, DataFormats.Rtf);
                return Encoding.Default.GetString(stream.ToArray());
            }
        }

        /// <summary>Replaces the document with the given RTF; text that is not RTF is loaded as plain text.</summary>
        public void SetRTF(string rtf)
        {
            this.Clear();
            if (string.IsNullOrEmpty(rtf))
            {
                return;
            }

            TextRange range = this.WholeDocument();
            if (rtf.TrimStart().StartsWith(@"{\rtf"))
            {
                using (var stream = new MemoryStream(Encoding.Default.GetBytes(rtf)))
                {
                    range.Load(stream, DataFormats.Rtf);
                }
            }
            else
            {
                range.Text = rtf;
            }
        }

        public void Clear()
        {
            this.editor.Document = new FlowDocument(new Paragraph());
        }

        public void HideToolBar()
        {
            this.toolBar.Visibility = Visibility.Collapsed;
        }

        private TextRange WholeDocument()
        {
            return new TextRange(this.editor.Document.ContentStart, this.editor.Document.ContentEnd);
        }

        private void AddButton(string label, RoutedUICommand command, FontWeight weight, FontStyle style)
        {
            this.toolBar.Items.Add(new Button
            {
                Content = label,
                Command = command,
                CommandTarget = this.editor,
                ToolTip = command.Text,
                FontWeight = weight,
                FontStyle = style,
                MinWidth = 24,
            });
        }
    }
}
