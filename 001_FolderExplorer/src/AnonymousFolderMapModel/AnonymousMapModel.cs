/*
 * Two table models each pair a numeric primary key with a file name or a folder name. The name is
 * stored as nvarchar(1024) and indexed so rows can be found by name. Both derive from
 * BindableObject and differ only in their table and column names.
 */
using System.ComponentModel;
using Shared.Data;

namespace AnonymousFolderMapModel
{
    /// <summary>
    /// ファイル名等の匿名化データ用モデル
    /// </summary>
    [Table(Name = "AnonymousFileMapModel")]
    public class AnonymousFileMapModel : Shared.BindableObject
    {
        [DisplayName("ID")]
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        [Column(Name = "FileName", DbType = "nvarchar(1024)")]
        [Index("FileName")]
        public string FileName { get; set; }
    }

    /// <summary>
    /// ファルダ名等の匿名化データ用モデル
    /// </summary>
    [Table(Name = "AnonymousFolderMapModel")]
    public class AnonymousFolderMapModel : Shared.BindableObject
    {
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        [Column(Name = "FolderName", DbType = "nvarchar(1024)")]
        [Index("FolderName")]
        public string FolderName { get; set; }
    }
}
