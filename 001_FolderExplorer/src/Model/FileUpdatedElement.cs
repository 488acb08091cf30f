/*
 * Flag set recording which properties of a file differed. The bits match FolderUpdateElement and
 * CompareElement member for member.
 */
using System;

namespace FolderExplorer.Model
{
    [Flags]
    public enum FileUpdatedElement
    {
        Name = (int)FolderUpdateElement.Name,
        Attributes = (int)FolderUpdateElement.Attributes,
        CreationTime = (int)FolderUpdateElement.CreationTime,
        LastAccessTime = (int)FolderUpdateElement.LastAccessTime,
        LastWriteTime = (int)FolderUpdateElement.LastWriteTime,
        Size = (int)FolderUpdateElement.Size,
        /// <summary>
        /// Hash has no FolderUpdateElement counterpart, so it takes the next free bit above Size.
        /// </summary>
        Hash = 64,
    }
}
