/*
 * Flag set of the file attribute kinds to include in a search, each labelled and tied to a
 * CheckBox. FileAttributes here resolves to FolderExplorer.IO.FileAttributes, so every member
 * equals the Windows attribute bit of the same name. A file's raw attribute value can then be
 * masked against a selection. For example, Hidden|Archive (0x22) ANDed with Hidden|System (0x6)
 * gives 0x2.
 */
using System;
using System.Windows.Controls;
using FolderExplorer.IO;
using Shared.Extension;
using SFS = System.IO.FileAttributes;

namespace FolderExplorer.Model
{
    [EnumExtension(Name = "検索対象ファイル", DisplayName = "検索するファイル種別")]
    [Flags]
    public enum SearchFileType
    {
        [EnumExtension(Name = "隠しファイル", DisplayName = "隠しファイル", Control = typeof(CheckBox))]
        Hidden = (int)FileAttributes.Hidden,

        [EnumExtension(Name = "システムファイル", DisplayName = "システムファイル", Control = typeof(CheckBox))]
        System = (int)FileAttributes.System,

        [EnumExtension(Name = "アーカイブファイル", DisplayName = "アーカイブファイル", Control = typeof(CheckBox))]
        Archive = (int)FileAttributes.Archive,

        [EnumExtension(Name = "読み取り専用ファイル", DisplayName = "読み取り専用ファイル", Control = typeof(CheckBox))]
        ReadOnly = (int)FileAttributes.ReadOnly,

        /// <summary>
        /// Windows reports Normal (0x80) only when no other attribute is set, so this member
        /// matches files lacking every other bit.
        /// </summary>
        [EnumExtension(Name = "属性なし", DisplayName = "特別な属性を持たないファイル", Control = typeof(CheckBox))]
        Normal = (int)FileAttributes.Normal,

        [EnumExtension(Name = "暗号化", DisplayName = "暗号化されているファイル", Control = typeof(CheckBox))]
        Encrypted = (int)FileAttributes.Encrypted,

        [EnumExtension(Name = "圧縮", DisplayName = "圧縮されているファイル", Control = typeof(CheckBox))]
        Compressed = (int)FileAttributes.Compressed,

        [EnumExtension(Name = "オフライン", DisplayName = "オフラインのファイル", Control = typeof(CheckBox))]
        Offline = (int)FileAttributes.Offline,

        [EnumExtension(Name = "インデックスなし", DisplayName = "インデックスをつけない", Control = typeof(CheckBox))]
        NotContentIndexed = (int)FileAttributes.NotContentIndexed,

        /// <summary>
        /// Pinned (0x80000) and Unpinned (0x100000) exist only in the FolderExplorer.IO enum, not
        /// in System.IO.FileAttributes.
        /// </summary>
        [EnumExtension(Name = "OneDriveローカル", DisplayName = "常にローカルに実態を持つ OneDrive ファイル", Control = typeof(CheckBox))]
        Pinned = (int)FileAttributes.Pinned,

        [EnumExtension(Name = "OneDriveオフライン", DisplayName = "オンライン参照のみの OneDrive ファイル", Control = typeof(CheckBox))]
        Unpinned = (int)FileAttributes.Unpinned,
    }
}
