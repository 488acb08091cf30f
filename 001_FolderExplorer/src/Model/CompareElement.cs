/*
 * Flag set of the properties compared when deciding whether a file was updated. Each member reuses
 * the bit of the matching FolderUpdateElement member, so the two can be cast into each other
 * without remapping. Name (bit 1) has no member here. Every member carries a label pair and a
 * CheckBox control type in its EnumExtension attribute.
 */
using System;
using System.Windows.Controls;
using Shared.Extension;

namespace FolderExplorer.Model
{
    [EnumExtension(Name = "比較対象", DisplayName = "更新の有無を比較する対象")]
    [Flags]
    public enum CompareElement
    {
        [EnumExtension(Name = "ファイル属性", DisplayName = "ファイル属性"
            , Control = typeof(CheckBox))]
        Attributes = (int)FolderUpdateElement.Attributes,

        [EnumExtension(Name = "作成日時", DisplayName = "ファイル作成日時"
            , Control = typeof(CheckBox))]
        CreationTime = (int)FolderUpdateElement.CreationTime,

        [EnumExtension(Name = "最終アクセス日時", DisplayName = "ファイル最終アクセス日時"
            , Control = typeof(CheckBox))]
        LastAccessTime = (int)FolderUpdateElement.LastAccessTime,

        [EnumExtension(Name = "最終書込日時", DisplayName = "ファイル最終書込日時"
            , Control = typeof(CheckBox))]
        LastWriteTime = (int)FolderUpdateElement.LastWriteTime,

        [EnumExtension(Name = "ファイルサイズ", DisplayName = "ファイルサイズ"
            , Control = typeof(CheckBox))]
        Size = (int)FolderUpdateElement.Size,

        /// <summary>
        /// 64 is the next free bit after Size (32) and equals FileUpdatedElement.Hash, so a Hash
        /// selection survives a cast between the two enums.
        /// </summary>
        [EnumExtension(Name = "ファイルハッシュ値", DisplayName = "ファイルハッシュ値"
            , Control = typeof(CheckBox))]
        Hash = 64,
    }
}
