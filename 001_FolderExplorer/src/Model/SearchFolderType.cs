/*
 * Flag set of the folder attribute kinds to include in a search. It mirrors SearchFileType member
 * for member with the same Windows attribute bits, so a selection casts between the two enums
 * unchanged. There is no member for Directory (0x10). Every folder carries that bit, so it would
 * not narrow a folder search, and masking a folder's attributes against this enum ignores it.
 */
using System;
using System.Windows.Controls;
using FolderExplorer.IO;
using Shared.Extension;
using SFS = System.IO.FileAttributes;

namespace FolderExplorer.Model
{
    [EnumExtension(Name = "検索対象フォルダー", DisplayName = "検索するフォルダー種別")]
    [Flags]
    public enum SearchFolderType
    {
        [EnumExtension(Name = "隠しフォルダー", DisplayName = "隠しフォルダー", Control = typeof(CheckBox))]
        Hidden = (int)FileAttributes.Hidden,

        [EnumExtension(Name = "システムフォルダー", DisplayName = "システムフォルダー", Control = typeof(CheckBox))]
        System = (int)FileAttributes.System,

        [EnumExtension(Name = "アーカイブフォルダー", DisplayName = "アーカイブフォルダー", Control = typeof(CheckBox))]
        Archive = (int)FileAttributes.Archive,

        [EnumExtension(Name = "読み取り専用フォルダー", DisplayName = "読み取り専用フォルダー", Control = typeof(CheckBox))]
        ReadOnly = (int)FileAttributes.ReadOnly,

        /// <summary>
        /// Normal is 0x80; because Windows sets it only when no other attribute is present, a
        /// folder reported with the Directory bit normally does not carry it.
        /// </summary>
        [EnumExtension(Name = "属性なし", DisplayName = "特別な属性を持たないフォルダ", Control = typeof(CheckBox))]
        Normal = (int)FileAttributes.Normal,

        [EnumExtension(Name = "暗号化", DisplayName = "暗号化されているフォルダ", Control = typeof(CheckBox))]
        Encrypted = (int)FileAttributes.Encrypted,

        [EnumExtension(Name = "圧縮", DisplayName = "圧縮されているフォルダ", Control = typeof(CheckBox))]
        Compressed = (int)FileAttributes.Compressed,

        [EnumExtension(Name = "オフライン", DisplayName = "オフラインのフォルダ", Control = typeof(CheckBox))]
        Offline = (int)FileAttributes.Offline,

        [EnumExtension(Name = "インデックスなし", DisplayName = "インデックスをつけない", Control = typeof(CheckBox))]
        NotContentIndexed = (int)FileAttributes.NotContentIndexed,

        [EnumExtension(Name = "OneDriveローカル", DisplayName = "常にローカルに実態を持つ OneDrive フォルダ", Control = typeof(CheckBox))]
        Pinned = (int)FileAttributes.Pinned,

        [EnumExtension(Name = "OneDriveオフライン", DisplayName = "オンライン参照のみの OneDrive フォルダ", Control = typeof(CheckBox))]
        Unpinned = (int)FileAttributes.Unpinned,
    }
}
