/*
 * Bit flags naming which properties of a folder entry changed.
 */
using System;

namespace FolderExplorer
{
    [Flags]
    public enum FolderUpdateElement
    {
        Name = 1,
        Attributes = 2,
        CreationTime = 4,
        LastAccessTime = 8,
        LastWriteTime = 16,
        Size = 32,
    }
}
