// Stand-in for QuickZip.IO.PIDL.FileInfoEx (QuickZip.IO.PIDL): a file.
using System.IO;

namespace QuickZip.IO.PIDL
{
    public sealed class FileInfoEx : FileSystemInfoEx
    {
        public FileInfoEx(string path)
            : base(new FileInfo(path))
        {
        }

        public long Length => ((FileInfo)this.Info).Length;
    }
}
