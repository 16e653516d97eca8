// Stand-in for QuickZip.IO.PIDL.DirectoryInfoEx (QuickZip.IO.PIDL): a directory, with its subdirectories and files.
using System;
using System.IO;
using System.Linq;

namespace QuickZip.IO.PIDL
{
    public sealed class DirectoryInfoEx : FileSystemInfoEx
    {
        public DirectoryInfoEx(string path)
            : base(new DirectoryInfo(path))
        {
        }

        /// <summary>The subdirectories, by name; those that cannot be read are left out.</summary>
        public DirectoryInfoEx[] GetDirectories()
        {
            try
            {
                return ((DirectoryInfo)this.Info).GetDirectories()
                    .Where(d => (d.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0)
                    .OrderBy(d => d.Name, StringComparer.CurrentCultureIgnoreCase)
                    .Select(d => new DirectoryInfoEx(d.FullName))
                    .ToArray();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return new DirectoryInfoEx[0];
            }
        }

        /// <summary>The files, by name; a directory that cannot be read gives none.</summary>
        public FileInfoEx[] GetFiles()
        {
            try
            {
                return ((DirectoryInfo)this.Info).GetFiles()
                    .Where(f => (f.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0)
                    .OrderBy(f => f.Name, StringComparer.CurrentCultureIgnoreCase)
                    .Select(f => new FileInfoEx(f.FullName))
                    .ToArray();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return new FileInfoEx[0];
            }
        }
    }
}
