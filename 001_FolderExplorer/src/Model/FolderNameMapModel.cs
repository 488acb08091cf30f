/*
 * Maps one row of the FolderNameMapModel table, pairing an indexed integer Index with an
 * OriginalName. It has the same shape as FileNameMapModel. Its plain auto-properties raise no
 * PropertyChanged notification.
 */
using System;

using System.ComponentModel;
using System.Collections.Concurrent;
using System.Xml.Serialization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;


using Shared.Data;
using Shared;

namespace FolderExplorer.Model
{
    [Table(Name = "FolderNameMapModel")]
    public class FolderNameMapModel : BindableObject
    {
        [DataGridExtension(Header = "ID", Width = 50)]
        [DisplayName("ID")]
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        /// <summary>
        /// Indexed so a row can be found by Index without scanning the table.
        /// </summary>
        [DisplayName("Index")]
        [Column(Name = "Index", DbType = "integer")]
        [Index("Index")]
        public long Index { get; set; }

        [DisplayName("OriginalName")]
        [Column(Name = "OriginalName", DbType = "nvarchar(512)")]
        public string OriginalName { get; set; }
    }
}
