/*
 * Holds a running total of bytes and a count of items.
 */
using FolderExplorer.Model;

namespace FolderExplorer
{
    /// <summary>
    /// ファイルサイズを持つアイテム
    /// </summary>
    public class FileSizeCount
    {
        public long Size;
        public long Count;
    }
}
