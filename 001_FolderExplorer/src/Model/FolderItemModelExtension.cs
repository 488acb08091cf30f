/*
 * Compares a stored folder record with the folder's current state on disk and returns a
 * FolderUpdateElement mask of what differs. One overload reads a DirectoryInfo and the other a
 * Shared.Windows.FileData. Both apply the same five checks in the same order. Neither compares
 * size.
 */
using System;
using System.IO;

namespace FolderExplorer.Model
{
    public static class FolderItemModelExtension
    {
        /// <summary>
        /// The result is 0 when nothing differs. The stored CreationTime, LastAccessTime and
        /// LastWriteTime must be non-null, because .Value throws InvalidOperationException
        /// otherwise.
        /// </summary>
        public static FolderUpdateElement CompareFolderElements(this FolderItemModel folder, DirectoryInfo dirinfo)
        {
            FolderUpdateElement ret = 0;
            // The name check is skipped when ParentID is 0. A record with ParentID 0 therefore
            // never gets the Name flag, whatever its FolderName holds.
            if (folder.ParentID != 0 && String.Compare(dirinfo.Name, folder.FolderName) != 0) ret |= FolderUpdateElement.Name;
            if (dirinfo.Attributes != folder.Attributes)         ret |= FolderUpdateElement.Attributes;
            if (DateTime.Compare(dirinfo.CreationTime, folder.CreationTime.Value) != 0)   ret |= FolderUpdateElement.CreationTime;
            if (DateTime.Compare(dirinfo.LastAccessTime, folder.LastAccessTime.Value) != 0)     ret |= FolderUpdateElement.LastAccessTime;
            if (DateTime.Compare(dirinfo.LastWriteTime, folder.LastWriteTime.Value) != 0)     ret |= FolderUpdateElement.LastWriteTime;
            return ret;
        }
        /// <summary>
        /// Mirrors the DirectoryInfo overload, so a change to one should be made to both.
        /// </summary>
        public static FolderUpdateElement CompareFolderElements(this FolderItemModel folder, Shared.Windows.FileData dirinfo)
        {
            FolderUpdateElement ret = 0;
            if (folder.ParentID != 0 && String.Compare(dirinfo.Name, folder.FolderName) != 0) ret |= FolderUpdateElement.Name;
            if (dirinfo.Attributes != folder.Attributes) ret |= FolderUpdateElement.Attributes;
            if (DateTime.Compare(dirinfo.CreationTime, folder.CreationTime.Value) != 0) ret |= FolderUpdateElement.CreationTime;
            if (DateTime.Compare(dirinfo.LastAccessTime, folder.LastAccessTime.Value) != 0) ret |= FolderUpdateElement.LastAccessTime;
            if (DateTime.Compare(dirinfo.LastWriteTime, folder.LastWriteTime.Value) != 0) ret |= FolderUpdateElement.LastWriteTime;
            return ret;
        }
    }
}
