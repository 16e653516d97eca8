// Stand-in for QuickZip.IO.PIDL.UserControls.FileList (QuickZip.IO.PIDL.UserControls): a list of the folders and
// files in CurrentDirectory - in grid view with the columns Name, Type, Size and Modified - whose selection is
// given as SelectedEntries. A double-click opens a folder, or a file with the program Windows has for it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using QuickZip.IO.PIDL;

namespace QuickZip.IO.PIDL.UserControls
{
    public class FileList : ListView
    {
        public static readonly DependencyProperty CurrentDirectoryProperty = DependencyProperty.Register(
            "CurrentDirectory", typeof(DirectoryInfoEx), typeof(FileList),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentDirectoryChanged));

        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(
            "ViewMode", typeof(ViewMode), typeof(FileList), new PropertyMetadata(ViewMode.vmGrid, OnViewModeChanged));

        public FileList()
        {
            this.SelectionMode = SelectionMode.Extended;
            this.ApplyViewMode(this.ViewMode);
        }

        public DirectoryInfoEx CurrentDirectory
        {
            get => (DirectoryInfoEx)this.GetValue(CurrentDirectoryProperty);
            set => this.SetValue(CurrentDirectoryProperty, value);
        }

        public ViewMode ViewMode
        {
            get => (ViewMode)this.GetValue(ViewModeProperty);
            set => this.SetValue(ViewModeProperty, value);
        }

        /// <summary>The selected folders and files, in the order shown.</summary>
        public List<FileSystemInfoEx> SelectedEntries =>
            this.Items.OfType<FileSystemInfoEx>().Where(entry => this.SelectedItems.Contains(entry)).ToList();

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            switch (this.SelectedItem)
            {
                case DirectoryInfoEx directory:
                    this.CurrentDirectory = directory;
                    break;
                case FileInfoEx file:
                    Process.Start(new ProcessStartInfo(file.FullName) { UseShellExecute = true });
                    break;
            }
        }

        private static void OnCurrentDirectoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var list = (FileList)d;
            list.Items.Clear();
            if (e.NewValue is DirectoryInfoEx directory)
            {
                foreach (DirectoryInfoEx child in directory.GetDirectories())
                {
                    list.Items.Add(child);
                }

                foreach (FileInfoEx file in directory.GetFiles())
                {
                    list.Items.Add(file);
                }
            }
        }

        private static void OnViewModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FileList)d).ApplyViewMode((ViewMode)e.NewValue);
        }

        private static GridViewColumn Column(string header, string path, double width, IValueConverter converter = null)
        {
            return new GridViewColumn
            {
                Header = header,
                Width = width,
                DisplayMemberBinding = new Binding(path) { Converter = converter },
            };
        }

        private void ApplyViewMode(ViewMode mode)
        {
            if (mode == ViewMode.vmGrid)
            {
                var grid = new GridView();
                grid.Columns.Add(Column("Name", "Name", 300));
                grid.Columns.Add(Column("Type", ".", 100, EntryTypeConverter.Instance));
                grid.Columns.Add(Column("Size", ".", 100, EntrySizeConverter.Instance));
                grid.Columns.Add(Column("Modified", "LastWriteTime", 140));
                this.DisplayMemberPath = null;
                this.View = grid;
            }
            else
            {
                this.View = null;
                this.DisplayMemberPath = "Name";
            }
        }

        private sealed class EntryTypeConverter : IValueConverter
        {
            public static readonly EntryTypeConverter Instance = new EntryTypeConverter();

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is DirectoryInfoEx ? "Folder"
                    : value is FileInfoEx file ? (string.IsNullOrEmpty(file.Extension) ? "File" : file.Extension.TrimStart('.').ToUpperInvariant() + " file")
                    : string.Empty;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private sealed class EntrySizeConverter : IValueConverter
        {
            public static readonly EntrySizeConverter Instance = new EntrySizeConverter();

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (!(value is FileInfoEx file))
                {
                    return string.Empty;
                }

                long kb = (file.Length + 1023) / 1024;
                return kb.ToString("N0", culture) + " KB";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
