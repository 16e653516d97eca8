// Stand-in for QuickZip.IO.PIDL.FileSystemInfoEx (QuickZip.IO.PIDL): a file or directory, found from its path. The
// real class reaches shell items through PIDLs; this one reaches plain file-system paths through System.IO.
using System;
using System.IO;

namespace QuickZip.IO.PIDL
{
    public abstract class FileSystemInfoEx
    {
        internal FileSystemInfoEx(FileSystemInfo info)
        {
            this.Info = info;
        }

        public string Name => this.Info.Name;

        public string FullName => this.Info.FullName;

        public string Extension => this.Info.Extension;

        public DateTime LastWriteTime => this.Info.LastWriteTime;

        internal FileSystemInfo Info { get; }

        /// <summary>The directory or file at the given path.</summary>
        public static FileSystemInfoEx FromString(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("A path is needed.", nameof(path));
            }

            if (Directory.Exists(path))
            {
                return new DirectoryInfoEx(path);
            }

            if (File.Exists(path))
            {
                return new FileInfoEx(path);
            }

            throw new FileNotFoundException("No file or directory is at this path.", path);
        }

        public override string ToString()
        {
            return this.FullName;
        }

        public override bool Equals(object obj)
        {
            return obj is FileSystemInfoEx other && string.Equals(
                this.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                other.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }
    }
}
