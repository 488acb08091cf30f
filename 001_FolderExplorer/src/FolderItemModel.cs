/*
 * A bindable row for one scanned folder, where each property carries two sets of attributes: Table
 * and Column map it to a FolderList record, while DataGridExtension and DisplayName describe its
 * grid column with Japanese and English headers. Each setter stores into a backing field and
 * raises a change notice. The UpdateStatus setter also notifies the computed Status brush, so a
 * grid shows the new colour. Date keeps its value with an offset but hands callers a plain
 * DateTime.
 */
using FolderExplorer.Model;
using Shared;
using Shared.Data;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls.Extension;
using System.Windows.Media;

namespace FolderExplorer
{
    [Table(Name = "FolderList")]
    public class FolderItemModel : BindableObject
    {
        /// <summary>
        /// Held only through UpdateStatus, whose setter also refreshes Status; starting at 0 makes
        /// a new row paint Transparent.
        /// </summary>
        private UpdateStatus _updatestatus = 0;
        protected DateTimeOffset? _Date = null;
        /// <summary>
        /// The count and size fields stay at 0 until assigned; the time fields start null and stay
        /// so until a value is assigned.
        /// </summary>
        protected long _sizeinfolder = 0;
        protected long _FolderSize = 0;
        protected long _FolderFileCount = 0;
        protected long _FolderFolderCount = 0;
        protected long _ErrorFileCount = 0;
        protected DateTime? _CreationTime = null;
        protected DateTime? _LastWriteTime = null;
        protected DateTime? _LastAccessTime = null;
        protected FileAttributes _Attributes = 0;
        public FolderItemModel()
        {
            // Field initializers have already run without going through any setter, so no change
            // notice fired; the inherited IsDirty is set false here so a new row starts unmarked.
            IsDirty = false;
        }
        /// <summary>
        /// Primary key of the FolderList mapping; it is a plain auto-property, so changing it
        /// raises no notice.
        /// </summary>
        [DataGridExtension(Header = "ID", Width = 50, DisplayIndex = 1)]
        [DisplayName("ID")]
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }


        /// <summary>
        /// Indexed under the name ParentID; like ID it is a plain auto-property with no change
        /// notice.
        /// </summary>
        [DisplayName("ParenhtID")]
        [Column(Name = "ParentID", DbType = "integer")]
        [Shared.Data.Index("ParentID")]
        public long ParentID { get; set; }




        /// <summary>
        /// Get-only and computed from _updatestatus on every read; Type declares the grid column as
        /// a Color. Nothing raises a notice for Status on its own, which is why the UpdateStatus
        /// setter raises one for it.
        /// </summary>
        [DataGridExtension(HeaderJpn = "*", Header = "*", Type = typeof(System.Windows.Media.Color), Width = 10, DisplayIndex = 2)]
        public SolidColorBrush Status
        {
            get
            {
                // Equality checks come before the flag checks, so a status that is exactly one
                // value gets that value's colour, and only combined values reach the HasFlag
                // branches below.
                if (_updatestatus == 0)
                {
                    return Brushes.Transparent;
                }
                else if (_updatestatus == UpdateStatus.Updated)
                {
                    return Brushes.PaleGoldenrod;
                }
                else if (_updatestatus == UpdateStatus.Added)
                {
                    return Brushes.LightSeaGreen;
                }
                else if (_updatestatus == UpdateStatus.Deleted)
                {

                    return Brushes.Crimson;
                }
                else if (_updatestatus.HasFlag(UpdateStatus.Deleted))
                {
                    return Brushes.IndianRed;
                }
                else if (_updatestatus.HasFlag(UpdateStatus.Updated))
                {
                    return Brushes.YellowGreen;
                }
                else if (_updatestatus.HasFlag(UpdateStatus.Added))
                {
                    return Brushes.SkyBlue;
                }
                // Reached when the value is nonzero but matches none of the checks above.
                return Brushes.LightSlateGray;
            }
        }


        [DisplayName("ステータス")]
        [Description("ステータス")]
        [Column(Name = "UpdateStatus", DbType = "integer")]
        [Shared.Data.Index("UpdateStatus")]
        public UpdateStatus UpdateStatus
        {
            get { return _updatestatus; }
            set
            {
                // Skips equal values, so assigning the current status raises neither notice.
                if (_updatestatus != value)
                {
                    _updatestatus = value;
                    RaisePropertyChanged(nameof(UpdateStatus));
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }

        [DataGridExtension(HeaderJpn = "取得日付", Header = "Updated date", Width = 130, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("取得日付")]
        [Description("取得した日時")]
        [Column(Name = "Date", DbType = "nvarchar(32)")]
        [Shared.Data.Index("Date")]
        public DateTime? Date
        {
            get
            {
                if (_Date is { } d)
                {
                    // Returns the offset's clock time and drops the offset itself; the result has
                    // DateTimeKind Unspecified.
                    return d.DateTime;
                }
                return null;
            }
            set
            {
                // value converts implicitly from DateTime? to DateTimeOffset?, using the local
                // offset unless its Kind is Utc. The two offsets are compared as instants, so a
                // value naming the same moment counts as unchanged.
                if (_Date != value)
                {
                    _Date = value;
                    RaisePropertyChanged(nameof(Date));
                }
            }
        }

        [DataGridExtension(HeaderJpn = "フォルダー名", Header = "Folder name", Width = 300)]
        [Column(Name = "FolderName", DbType = "nvarchar(512)")]
        [DisplayName("フォルダー名")]
        public string FolderName { get; set; }
        [DataGridExtension(HeaderJpn = "合計ファイルサイズ", Header = "Total file size", Width = 100, Format = "N0")]
        [Column(Name = "SizeInFolder", DbType = "integer")]
        [DisplayName("合計ファイルサイズ")]
        public long SizeInFolder
        {
            get { return _sizeinfolder; }
            set
            {
                // Unlike the date and status setters, this assigns and notifies even when the
                // value is unchanged; the three counts below do the same.
                _sizeinfolder = value;
                RaisePropertyChanged(nameof(SizeInFolder));
            }
        }

        [DataGridExtension(HeaderJpn = "フォルダーサイズ", Header = "Folder size", Width = 100)]
        [Column(Name = "FolderSize", DbType = "integer")]
        [DisplayName("フォルダーサイズ")]
        public long FolderSize
        {
            get { return _FolderSize; }
            set
            {
                _FolderSize = value;
                RaisePropertyChanged(nameof(FolderSize));
            }
        }

        [DataGridExtension(HeaderJpn = "フォルダー内ファイル総数", Header = "Total file count under the folder", Width = 80)]
        [Column(Name = "FolderFileCount", DbType = "integer")]
        [DisplayName("フォルダー内ファイル総数")]
        public long FolderFileCount
        {
            get { return _FolderFileCount; }
            set
            {
                _FolderFileCount = value;
                RaisePropertyChanged(nameof(FolderFileCount));
            }
        }

        [DataGridExtension(HeaderJpn = "フォルダー内フォルダー総数", Header = "Total folder count under the folder", Width = 80)]
        [Column(Name = "FolderFolderCount", DbType = "integer")]
        [DisplayName("フォルダー内フォルダ総数")]
        public long FolderFolderCount
        {
            get { return _FolderFolderCount; }
            set
            {
                _FolderFolderCount = value;
                RaisePropertyChanged(nameof(FolderFolderCount));
            }
        }

        /// <summary>
        /// Carries no Column attribute, unlike the counts around it, so the FolderList mapping
        /// lists no field for it.
        /// </summary>
        [DataGridExtension(HeaderJpn = "エラーファイル数", Header = "Error file count", Width = 80)]
        [DisplayName("エラーファイル数")]
        public long ErrorFileCount
        {
            get { return _ErrorFileCount; }
            set
            {
                _ErrorFileCount = value;
                RaisePropertyChanged(nameof(ErrorFileCount));
            }
        }

        [DataGridExtension(HeaderJpn = "作成日時", Header = "Creation datetime", Width = 120, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("作成日時")]
        [Description("作成日時")]
        [Column(Name = "CreationTime", DbType = "nvarchar(32)")]
        public DateTime? CreationTime {
            get
            {
                return _CreationTime;
            }
            set
            {
                // Nullable comparison: null to null is unchanged, and null to a value is a change.
                if (_CreationTime != value)
                {
                    _CreationTime = value;
                    RaisePropertyChanged(nameof(CreationTime));
                }
            }
        }

        [DataGridExtension(HeaderJpn = "更新日時", Header = "Last update", Width = 120,Format = "yyyy/MM/dd HH:mm:ss")]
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
                    RaisePropertyChanged(nameof(LastWriteTime));
                }
            }
        }

        [DataGridExtension(HeaderJpn = "最終アクセス日時", Header = "Last acces", Width = 120, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("最終アクセス日時")]
        [Description("最終アクセス日時")]
        [Column(Name = "LastAccessTime", DbType = "nvarchar(32)")]
        public DateTime? LastAccessTime
        {
            get
            {
                return _LastAccessTime;
            }
            set
            {
                if (_LastAccessTime != value)
                {
                    _LastAccessTime = value;
                    RaisePropertyChanged(nameof(LastAccessTime));
                }
            }
        }

        /// <summary>
        /// Mapped as an integer column but given no DataGridExtension attribute, unlike the other
        /// mapped values.
        /// </summary>
        [Column(Name = "Attributes", DbType = "integer")]
        public FileAttributes Attributes
        {
            get { return _Attributes; }
            set
            {
                if (_Attributes != value)
                {
                    _Attributes = value;
                    RaisePropertyChanged(nameof(Attributes));
                }
            }
        }


        /// <summary>
        /// Plain auto-property with no attributes and no change notice.
        /// </summary>
        public FolderNode Folder { get; set; }
    }

}
