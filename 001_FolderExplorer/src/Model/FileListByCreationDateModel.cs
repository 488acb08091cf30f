/*
 * Pairs a FolderID and a CreationTime with a running total size and file count, for display in a
 * data grid and storage through the Column attributes. Setters raise PropertyChanged so bound
 * views refresh. The totals can also be changed concurrently through AddFileTypeCountAndSize and
 * RemoveFileTypeCountAndSize. Those two methods write the backing fields directly and raise no
 * notification, so a bound view shows new totals only after a setter, or other code, raises
 * PropertyChanged for them.
 */
using Shared;
using Shared.Data;
using System;
using System.ComponentModel;
using System.Windows.Controls.Extension;

namespace FolderExplorer.Model
{
    [Table(Name = "FileListByCreationDateModel")]
    public class FileListByCreationDateModel : BindableObject
    {
        #region  -------------- フィールド

        private Int64 _FolderID;
        private DateTime? _CreationTime;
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
        [DataGridExtension(Header = "作成日時", Width = 80, Format = "yyyy/MM/dd")]
        [DisplayName("作成日時")]
        [Description("作成日時")]
        [Column(Name = "CreationTime", DbType = "nvarchar(32)")]
        public DateTime? CreationTime
        {
            get
            {
                return _CreationTime;
            }
            set
            {
                if (_CreationTime != value)
                {
                    _CreationTime = value;
                    RaisePropertyChanged("CreationTime");
                }
            }
        }

        [DataGridExtension(Header = "合計ファイルサイズ", Width = 100 , Format = "N0")]
        [DisplayName("合計ファイルサイズ")]
        [Column(Name = "TotalFileSize", DbType = "integer")]
        public Int64 TotalFileSize
        {
            get  { return _TotalFileSize;    }
            // Unlike FolderID and CreationTime, this setter raises PropertyChanged even when the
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
  
        public FileListByCreationDateModel()
        {
            // Clears the inherited IsDirty flag so a newly built instance starts out unmodified.
            IsDirty = false;
        }

        #endregion

        #region ---------------- メソッド

        /// <summary>
        /// Each Interlocked.Add is atomic on its own, but the pair is not, so a concurrent reader
        /// can see the new size before the new count. Example: starting from 0 bytes and 0 files, a
        /// call with count 3 and size 1024 leaves 1024 and 3.
        /// </summary>
        public void AddFileTypeCountAndSize(Int64 _count, Int64 _size)
        {
            System.Threading.Interlocked.Add(ref _TotalFileSize, _size);
            System.Threading.Interlocked.Add(ref _FileCount, _count);
        }

        /// <summary>
        /// Subtracts by adding the negated values. After the example above, a call with count 1 and
        /// size 200 leaves 824 bytes and 2 files. Nothing stops the totals from dropping below
        /// zero.
        /// </summary>
        public void RemoveFileTypeCountAndSize(Int64 _count, Int64 _size)
        {
            System.Threading.Interlocked.Add(ref _TotalFileSize, _size * -1);
            System.Threading.Interlocked.Add(ref _FileCount, _count * -1);
        }

        #endregion
    }
}
