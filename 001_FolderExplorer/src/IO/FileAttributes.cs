/*
 * Flag values matching the Windows file attribute bits, including the Pinned and Unpinned bits
 * that System.IO.FileAttributes does not define.
 */
using System;
using Shared.Extension;
using static System.Enum;

namespace FolderExplorer.IO
{
    [Flags]
    public enum FileAttributes
    {
        Archive = 0x20,
        Compressed = 0x800,
        Device = 0x40,
        Directory = 0x10,
        Encrypted = 0x4000,
        Hidden = 0x2,
        IntegrityStream = 0x8000,
        Normal = 0x80,
        NoScrubData = 0x00020000,
        NotContentIndexed = 0x2000,
        Offline = 0x1000,
        ReadOnly = 0x1,
        ReparsePoint = 0x400,
        SparseFile = 0x200,
        System = 0x4,
        Temporary = 0x100,
        /// <summary>
        /// The model search enums cast these members, so they inherit these exact bit positions.
        /// </summary>
        Pinned = 0x80000,
        Unpinned = 0x100000,
    }
}
