/*
 * Holds one row of per-folder totals for a single file type: the application name, the extension,
 * the total byte size and the file count. It maps to the FileListByType table. Most setters notify
 * only on change. TotalFileSize and FileCount instead notify on every assignment.
 * AddFileTypeCountAndSize and RemoveFileTypeCountAndSize change those two totals through
 * Interlocked, so several threads can add to the same row. These two methods raise no
 * PropertyChanged. A bound view therefore sees the new totals only after a later notification,
 * such as assigning either property.
 */
using System;
using System.Threading;

using System.ComponentModel;
using System.Collections.Concurrent;
using System.Xml.Serialization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;

using System.IO;

using Shared.Data;
using Shared;

namespace FolderExplorer.Model
{
    [Table(Name = "FileListByType")]
    public class FileListByTypeModel : BindableObject
    {
        public FileListByTypeModel()
        {
            // A newly built row starts with IsDirty false.
            this.IsDirty = false;
        }

        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        /// <summary>
        /// Indexed so the rows for one folder can be looked up by FolderID.
        /// </summary>
        [Column(Name = "FolderID", DbType = "integer")]
        [Index("FolderID")]
        public long FolderID
        {
            get { return _FolderID; }
            set
            {
                if (this._FolderID != value)
                {
                    this._FolderID = value;
                    this.RaisePropertyChanged("FolderID");
                }
            }
        }
        private long _FolderID;

        [DataGridExtension(HeaderJpn = "アプリケーション", Header = "Application", Width = 200)]
        [DisplayName("アプリケーション")]
        [Column(Name = "ApplicationName", DbType = "nvarchar(64)")]
        [Index("ApplicationName")]
        public string ApplicationName
        {
            get { return _ApplicationName; }
            set
            {
                if (this._ApplicationName != value)
                {
                    this._ApplicationName = value;
                    this.RaisePropertyChanged("ApplicationName");
                }
            }
        }
        private string _ApplicationName;

        [DataGridExtension(HeaderJpn = "拡張子", Header = "Extension", Width = 90)]
        [DisplayName("拡張子")]
        [Column(Name = "FileExtension", DbType = "nvarchar(64)")]
        public string FileExtension
        {
            get { return _FileExtension; }
            set
            {
                if (this._FileExtension != value)
                {
                    this._FileExtension = value;
                    this.RaisePropertyChanged("FileExtension");
                }
            }
        }
        private string _FileExtension;

        [DataGridExtension(HeaderJpn = "合計ファイルサイズ", Header = "Total file size", Width = 100, Format = "N0")]
        [DisplayName("合計ファイルサイズ")]
        [Column(Name = "TotalFileSize", DbType = "integer")]
        public long TotalFileSize
        {
            get { return _TotalFileSize; }
            set
            {
                // There is no equality check here, so assigning the same total still raises
                // PropertyChanged. This can be used to refresh a view after the Interlocked
                // updates.
                _TotalFileSize = value;
                this.RaisePropertyChanged("TotalFileSize");
            }
        }
        private long _TotalFileSize;

        [DataGridExtension(HeaderJpn = "ファイル数", Header = "File count", Width = 80, Format = "N0")]
        [DisplayName("ファイル数")]
        [Column(Name = "FileCount", DbType = "integer")]
        public long FileCount
        {
            get { return _FileCount; }
            set
            {
                _FileCount = value;
                this.RaisePropertyChanged("FileCount");
            }
        }
        private long _FileCount;

        /// <summary>
        /// Each field is updated atomically, but the two are separate operations. A reader running
        /// at the same time can see the new size with the old count.
        /// </summary>
        public void AddFileTypeCountAndSize(long _count, long _size)
        {
            Interlocked.Add(ref this._TotalFileSize, _size);
            Interlocked.Add(ref this._FileCount, _count);
        }

        public void RemoveFileTypeCountAndSize(long _count, long _size)
        {
            // Subtracts by adding the negated amounts. For example, removing (2, 1500) from totals
            // of 5 files and 4000 bytes leaves 3 and 2500. Nothing stops the totals from going
            // below zero.
            Interlocked.Add(ref this._TotalFileSize, _size * -1L);
            Interlocked.Add(ref this._FileCount, _count * -1L);
        }
    }
}
