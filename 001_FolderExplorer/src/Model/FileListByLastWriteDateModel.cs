/*
 * Pairs a FolderID and a LastWriteTime with a running total size and file count, for display in a
 * data grid and storage through the Column attributes. Setters raise PropertyChanged so bound
 * views refresh. The totals can also be adjusted concurrently through AddFileTypeCountAndSize and
 * RemoveFileTypeCountAndSize. Those methods change the backing fields atomically but raise no
 * PropertyChanged, so a bound view shows new totals only after a setter, or other code, raises it.
 */
using Shared;
using Shared.Data;
using System;
using System.ComponentModel;
using System.Windows.Controls.Extension;

namespace FolderExplorer.Model
{
    [Table(Name = "FileListByLastWriteDateModel")]
    public class FileListByLastWriteDateModel : BindableObject
    {
        #region  -------------- フィールド

        private Int64 _FolderID;
        private DateTime? _LastWriteTime;
        private Int64 _TotalFileSize;
        private Int64 _FileCount;

        #endregion

        #region ---------------- プロパティ

        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public Int64 ID { get; set; }

        [Column(Name = "FolderID", DbType = "integer")]
        [Index("FolderID")]
        public Int64 FolderID
        {
            get { return _FolderID; }
            set
            {
                // Compares before assigning, so setting the same FolderID again raises no
                // notification.
                if (_FolderID != value)
                {
                    _FolderID = value;
                    RaisePropertyChanged("FolderID");
                }
            }
        }

        /// <summary>
        /// The Column attribute maps this date to an nvarchar(32) text column, and the grid shows
        /// only the date part through the yyyy/MM/dd format.
        /// </summary>
        [DataGridExtension(Header = "更新日時", Width = 80, Format = "yyyy/MM/dd")]
        [DisplayName("更新日時")]
        [Description("更新日時")]
        [Column(Name = "LastWriteTime", DbType = "nvarchar(32)")]
        public DateTime? LastWriteTime
        {
            get
            {
                return _LastWriteTime;
            }
            set
            {
                if (_LastWriteTime != value)
                {
                    _LastWriteTime = value;
                    RaisePropertyChanged("LastWriteTime");
                }
            }
        }

        [DataGridExtension(Header = "合計ファイルサイズ", Width = 100 , Format = "N0")]
        [DisplayName("合計ファイルサイズ")]
        [Column(Name = "TotalFileSize", DbType = "integer")]
        public Int64 TotalFileSize
        {
            get  { return _TotalFileSize;    }
            // Unlike FolderID and LastWriteTime, this setter raises PropertyChanged even when the
            // value does not change.
            set 
            {
                _TotalFileSize = value;
                RaisePropertyChanged("TotalFileSize");
            }
        }

        [DataGridExtension(Header = "ファイル数", Width = 100, Format = "N0")]
        [DisplayName("ファイル数")]
        [Column(Name = "FileCount", DbType = "integer")]
        public Int64 FileCount
        {
            get { return _FileCount; }
            set 
            {
                _FileCount = value;
                RaisePropertyChanged("FileCount");
            } 
        }

        #endregion

        #region ---------------- コンストラクタ
  
        public FileListByLastWriteDateModel()
        {
            // Clears the inherited IsDirty flag so a newly built instance starts out unmodified.
            IsDirty = false;
        }

        #endregion

        #region ---------------- メソッド

        /// <summary>
        /// Each field update is atomic by itself, not as a pair, so a concurrent reader can observe
        /// the new size with the old count. Example: starting from 0 bytes and 0 files, a call with
        /// count 3 and size 1024 leaves 1024 and 3.
        /// </summary>
        public void AddFileTypeCountAndSize(Int64 _count, Int64 _size)
        {
            System.Threading.Interlocked.Add(ref _TotalFileSize, _size);
            System.Threading.Interlocked.Add(ref _FileCount, _count);
        }

        /// <summary>
        /// Subtracts by adding the negated values. After the example above, a call with count 1 and
        /// size 200 leaves 824 bytes and 2 files. Nothing stops the totals from becoming negative.
        /// </summary>
        public void RemoveFileTypeCountAndSize(Int64 _count, Int64 _size)
        {
            System.Threading.Interlocked.Add(ref _TotalFileSize, _size * -1);
            System.Threading.Interlocked.Add(ref _FileCount, _count * -1);
        }

        #endregion
    }
}
