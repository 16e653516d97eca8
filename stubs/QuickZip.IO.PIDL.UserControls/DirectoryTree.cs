// Stand-in for QuickZip.IO.PIDL.UserControls.DirectoryTree (QuickZip.IO.PIDL.UserControls): a tree of the folders
// under RootDirectory, loaded as they are expanded. SelectedDirectory follows the selected folder and, when set,
// opens the tree down to that folder. With AutoCollapse, selecting a folder closes the branches off its path.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuickZip.IO.PIDL;

namespace QuickZip.IO.PIDL.UserControls
{
    public class DirectoryTree : TreeView
    {
        public static readonly DependencyProperty RootDirectoryProperty = DependencyProperty.Register(
            "RootDirectory", typeof(DirectoryInfoEx), typeof(DirectoryTree), new PropertyMetadata(null, OnRootDirectoryChanged));

        public static readonly DependencyProperty SelectedDirectoryProperty = DependencyProperty.Register(
            "SelectedDirectory", typeof(DirectoryInfoEx), typeof(DirectoryTree),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDirectoryChanged));

        public static readonly DependencyProperty AutoCollapseProperty = DependencyProperty.Register(
            "AutoCollapse", typeof(bool), typeof(DirectoryTree), new PropertyMetadata(true));

        private static readonly object Placeholder = new object();
        private bool selecting;

        public DirectoryInfoEx RootDirectory
        {
            get => (DirectoryInfoEx)this.GetValue(RootDirectoryProperty);
            set => this.SetValue(RootDirectoryProperty, value);
        }

        public DirectoryInfoEx SelectedDirectory
        {
            get => (DirectoryInfoEx)this.GetValue(SelectedDirectoryProperty);
            set => this.SetValue(SelectedDirectoryProperty, value);
        }

        public bool AutoCollapse
        {
            get => (bool)this.GetValue(AutoCollapseProperty);
            set => this.SetValue(AutoCollapseProperty, value);
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (!(e.NewValue is TreeViewItem item) || !(item.Tag is DirectoryInfoEx directory))
            {
                return;
            }

            if (this.AutoCollapse)
            {
                CollapseOffPath(this.Items.OfType<TreeViewItem>(), item);
            }

            if (!this.selecting)
            {
                this.selecting = true;
                try
                {
                    this.SelectedDirectory = directory;
                }
                finally
                {
                    this.selecting = false;
                }
            }
        }

        private static void OnRootDirectoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (DirectoryTree)d;
            tree.Items.Clear();
            if (e.NewValue is DirectoryInfoEx root)
            {
                TreeViewItem item = CreateItem(root);
                tree.Items.Add(item);
                item.IsExpanded = true;
                tree.SelectDirectory(tree.SelectedDirectory);
            }
        }

        private static void OnSelectedDirectoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (DirectoryTree)d;
            if (!tree.selecting)
            {
                tree.SelectDirectory(e.NewValue as DirectoryInfoEx);
            }
        }

        private static TreeViewItem CreateItem(DirectoryInfoEx directory)
        {
            var item = new TreeViewItem { Header = directory.Name, Tag = directory };
            item.Items.Add(Placeholder);
            item.Expanded += OnItemExpanded;
            return item;
        }

        private static void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = (TreeViewItem)sender;
            if (e.OriginalSource == item)
            {
                LoadChildren(item);
            }
        }

        private static void LoadChildren(TreeViewItem item)
        {
            if (item.Items.Count != 1 || item.Items[0] != Placeholder)
            {
                return;
            }

            item.Items.Clear();
            foreach (DirectoryInfoEx child in ((DirectoryInfoEx)item.Tag).GetDirectories())
            {
                item.Items.Add(CreateItem(child));
            }
        }

        private static bool IsOnPath(TreeViewItem item, string path)
        {
            string itemPath = Normalize(((DirectoryInfoEx)item.Tag).FullName);
            return path.Equals(itemPath, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(itemPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        private static void CollapseOffPath(System.Collections.Generic.IEnumerable<TreeViewItem> items, TreeViewItem selected)
        {
            string path = Normalize(((DirectoryInfoEx)selected.Tag).FullName);
            foreach (TreeViewItem item in items)
            {
                if (IsOnPath(item, path))
                {
                    CollapseOffPath(item.Items.OfType<TreeViewItem>(), selected);
                }
                else
                {
                    item.IsExpanded = false;
                }
            }
        }

        private static string Normalize(string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>Opens the tree down to the directory and selects it, when it lies under the root.</summary>
        private void SelectDirectory(DirectoryInfoEx directory)
        {
            if (directory == null)
            {
                return;
            }

            string path = Normalize(directory.FullName);
            TreeViewItem item = this.Items.OfType<TreeViewItem>().FirstOrDefault(i => IsOnPath(i, path));
            while (item != null)
            {
                if (Normalize(((DirectoryInfoEx)item.Tag).FullName).Equals(path, StringComparison.OrdinalIgnoreCase))
                {
                    this.selecting = true;
                    try
                    {
                        item.IsSelected = true;
                    }
                    finally
                    {
                        this.selecting = false;
                    }

                    item.BringIntoView();
                    return;
                }

                LoadChildren(item);
                item.IsExpanded = true;
                item = item.Items.OfType<TreeViewItem>().FirstOrDefault(i => IsOnPath(i, path));
            }
        }
    }
}
