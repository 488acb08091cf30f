/*
 * Defines the record for one scanned file: which table and columns it maps to, which grid columns
 * it shows, and how it tells the UI when values change. Each stored property's setter raises
 * PropertyChanged only when the value actually changes. Status and AttributesName are computed
 * from their backing fields and have no column. UpdatedElementsName is computed the same way.
 * CompareFileElements compares a fresh file listing against a stored record and returns a bit mask
 * of the elements that differ. The caller can then store that mask in UpdatedElements.
 */
using System;

using System.ComponentModel;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Extension;

using System.IO;

using Shared.Data;
using Shared;

namespace FolderExplorer.Model
{
    /// <summary>
    /// Each instance is one row of the FileList table, with columns named by the Column attributes
    /// below.
    /// </summary>
    [Table(Name = "FileList")]
    public class FileItemModel : BindableObject
    {
        public FileItemModel()
        {
            // A newly built record starts with IsDirty false.
            this.IsDirty = false;
        }

        [DataGridExtension(Header = "ID",Width = 50)]
        [DisplayName("ID")]
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        /// <summary>
        /// This single field backs both UpdateStatus and the computed Status brush, so the two
        /// always agree.
        /// </summary>
        private UpdateStatus _updatestatus;

        [DataGridExtension(HeaderJpn = "*", Header = "*", Type = typeof(Color), Width = 10)]
        public SolidColorBrush Status
        {
            get
            {
                // Exact single values are checked first, so a pure Deleted gets Crimson rather
                // than IndianRed.
                if (this._updatestatus == UpdateStatus.Same) return Brushes.Transparent;
                if (this._updatestatus == UpdateStatus.Updated) return Brushes.PaleGoldenrod;
                if (this._updatestatus == UpdateStatus.Added) return Brushes.LightSeaGreen;
                if (this._updatestatus == UpdateStatus.Deleted) return Brushes.Crimson;

                // Combined values fall through to these flag tests, in the order Deleted, Updated,
                // Added. For example, Deleted|Updated matches no exact value above, passes
                // HasFlag(Deleted), and gets IndianRed. Added|Updated skips Deleted and gets
                // YellowGreen.
                if (this._updatestatus.HasFlag(UpdateStatus.Deleted)) return Brushes.IndianRed;
                if (this._updatestatus.HasFlag(UpdateStatus.Updated)) return Brushes.YellowGreen;
                if (this._updatestatus.HasFlag(UpdateStatus.Added)) return Brushes.SkyBlue;


                // Reached only by a value that contains none of the three flags and equals none of
                // the four exact values.
                return Brushes.LightSlateGray;
            }
        }

        [DisplayName("ステータス")]
        [Description("ステータス")]
        [Column(Name = "UpdateStatus", DbType = "integer")]
        [Index("UpdateStatus")]
        public UpdateStatus UpdateStatus
        {
            get { return _updatestatus; }
            set
            {
                // Skips notification when the value is unchanged, so rebinding the same status
                // raises no events.
                if (this._updatestatus != value)
                {
                    this._updatestatus = value;
                    this.RaisePropertyChanged("UpdateStatus");
                    // Status has no setter of its own, so it is notified here; otherwise the
                    // colour column would not refresh.
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// The column is nvarchar(32), so the date is stored as text, not as a numeric type. The
        /// grid formats it with the pattern given here.
        /// </summary>
        [DataGridExtension(HeaderJpn = "取得日付", Header = "Date", Width = 120, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("取得日付")]
        [Description("取得した日時")]
        [Column(Name = "Date", DbType = "nvarchar(32)")]
        [Index("Date")]
        public DateTime? Date
        {
            get { return _Date; }
            set
            {
                if (this._Date != value)
                {
                    this._Date = value;
                    this.RaisePropertyChanged("Date");
                }
            }
        }
        private DateTime? _Date;

        /// <summary>
        /// Links the file to its folder row. It is indexed but not shown in the grid.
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

        [DataGridExtension(HeaderJpn = "ファイル", Header = "File", Width = 300)]
        [DisplayName("ファイル")]
        [Column(Name = "FileName", DbType = "nvarchar(512)")]
        [Index("FileName")]
        public string FileName
        {
            get { return _FileName; }
            set
            {
                if (this._FileName != value)
                {
                    this._FileName = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }
        private string _FileName;

        [DataGridExtension(HeaderJpn = "サイズ", Header = "Size", Width = 80)]
        [DisplayName("サイズ")]
        [Column(Name = "FileSize", DbType = "integer")]
        public long FileSize
        {
            get { return _FileSize; }
            set
            {
                if (this._FileSize != value)
                {
                    this._FileSize = value;
                    this.RaisePropertyChanged("FileSize");
                }
            }
        }
        private long _FileSize;

        [DataGridExtension(HeaderJpn = "作成日時", Header = "Creation datetime", Width = 120, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("作成日時")]
        [Description("作成日時")]
        [Column(Name = "CreationTime", DbType = "nvarchar(32)")]
        public DateTime? CreationTime
        {
            get { return _CreationTime; }
            set
            {
                if (this._CreationTime != value)
                {
                    this._CreationTime = value;
                    this.RaisePropertyChanged("CreationTime");
                }
            }
        }
        private DateTime? _CreationTime;

        [DataGridExtension(HeaderJpn = "更新日時", Header = "Last update", Width = 120, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("更新日時")]
        [Description("更新日時")]
        [Column(Name = "LastWriteTime", DbType = "nvarchar(32)")]
        public DateTime? LastWriteTime
        {
            get { return _LastWriteTime; }
            set
            {
                if (this._LastWriteTime != value)
                {
                    this._LastWriteTime = value;
                    this.RaisePropertyChanged("LastWriteTime");
                }
            }
        }
        private DateTime? _LastWriteTime;

        [DataGridExtension(HeaderJpn = "最終アクセス日時", Header = "Last acces", Width = 120, Format = "yyyy/MM/dd HH:mm:ss")]
        [DisplayName("最終アクセス日時")]
        [Description("最終アクセス日時")]
        [Column(Name = "LastAccessTime", DbType = "nvarchar(32)")]
        public DateTime? LastAccessTime
        {
            get { return _LastAccessTime; }
            set
            {
                if (this._LastAccessTime != value)
                {
                    this._LastAccessTime = value;
                    this.RaisePropertyChanged("LastAccessTime");
                }
            }
        }
        private DateTime? _LastAccessTime;

        [Column(Name = "Attributes", DbType = "integer")]
        public System.IO.FileAttributes Attributes
        {
            get { return _Attributes; }
            set
            {
                if (this._Attributes != value)
                {
                    this._Attributes = value;
                    this.RaisePropertyChanged("Attributes");
                }
            }
        }
        /// <summary>
        /// Protected rather than private, and read directly by AttributesName.
        /// </summary>
        protected FileAttributes _Attributes;

        [DataGridExtension(HeaderJpn = "属性", Header = "Attributes", Width = 60)]
        [DisplayName("ファイル属性")]
        [Description("ファイル属性")]
        public string AttributesName
        {
            get
            {
                // Letters are added in a fixed order whatever order the flags were set in. For
                // example, ReadOnly|Hidden|Archive gives "ARH". Normal, Directory or Encrypted add
                // nothing, so a file with only those gives an empty string.
                string s = "";
                if (this._Attributes.HasFlag(FileAttributes.Archive)) s += "A";
                if (this._Attributes.HasFlag(FileAttributes.ReadOnly)) s += "R";
                if (this._Attributes.HasFlag(FileAttributes.System)) s += "S";
                if (this._Attributes.HasFlag(FileAttributes.Hidden)) s += "H";
                if (this._Attributes.HasFlag(FileAttributes.Temporary)) s += "T";
                if (this._Attributes.HasFlag(FileAttributes.Compressed)) s += "C";
                if (this._Attributes.HasFlag(FileAttributes.Offline)) s += "O";
                if (this._Attributes.HasFlag(FileAttributes.SparseFile)) s += "P";

                return s;
            }
        }

        [Column(Name = "UpdatedElements", DbType = "integer")]
        public FileUpdatedElement UpdatedElements
        {
            get { return _UpdatedElements; }
            set
            {
                if (this._UpdatedElements != value)
                {
                    this._UpdatedElements = value;
                    this.RaisePropertyChanged("UpdatedElements");
                    // UpdatedElementsName is computed from this field, so it is notified together
                    // with it.
                    this.RaisePropertyChanged("UpdatedElementsName");
                }
            }
        }
        private FileUpdatedElement _UpdatedElements;

        [DataGridExtension(HeaderJpn = "更新", Header = "Update", Width = 60)]
        [DisplayName("更新された属性")]
        [Description("更新された属性")]
        public string UpdatedElementsName
        {
            get
            {
                // The order is A, C, L, W, S, H. For example, Size|LastWriteTime gives "WS".
                // FileUpdatedElement.Name has no letter, so a mask holding only Name gives an
                // empty string.
                string s = "";
                if (this._UpdatedElements.HasFlag(FileUpdatedElement.Attributes)) s += "A";
                if (this._UpdatedElements.HasFlag(FileUpdatedElement.CreationTime)) s += "C";
                if (this._UpdatedElements.HasFlag(FileUpdatedElement.LastAccessTime)) s += "L";
                if (this._UpdatedElements.HasFlag(FileUpdatedElement.LastWriteTime)) s += "W";
                if (this._UpdatedElements.HasFlag(FileUpdatedElement.Size)) s += "S";
                if (this._UpdatedElements.HasFlag(FileUpdatedElement.Hash)) s += "H";

                return s;
            }
        }

        /// <summary>
        /// Stored as an integer column. It records which hash method produced HashValue.
        /// </summary>
        [DataGridExtension(HeaderJpn = "ハッシュ", Header = "Hash", Width = 60)]
        [DisplayName("ハッシュアルゴリズム")]
        [Column(Name = "HashArgorithm", DbType = "integer")]
        public HashMethod HashArgorithm
        {
            get { return this._HashArgorithm; }
            set
            {
                if (this._HashArgorithm != value)
                {
                    this._HashArgorithm = value;
                    this.RaisePropertyChanged("HashArgorithm");
                }
            }
        }
        private HashMethod _HashArgorithm;

        [DataGridExtension(HeaderJpn = "ハッシュ値", Header = "Hash", Width = 300)]
        [DisplayName("ハッシュ値")]
        [Column(Name = "HashValue", DbType = "nvarchar(512)")]
        public string HashValue
        {
            get { return _HashValue; }
            set
            {
                if (this._HashValue != value)
                {
                    this._HashValue = value;
                    this.RaisePropertyChanged("HashValue");
                }
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so a record with no hash compares and
        /// displays as empty text.
        /// </summary>
        private string _HashValue = "";

        /// <summary>
        /// Has no Column attribute, so it is not one of the mapped columns. It holds an in-memory
        /// link to the owning folder node.
        /// </summary>
        public FolderNode Folder { get; set; }

        /// <summary>
        /// Builds the mask one element at a time. It starts at 0 and ORs in a flag for each field
        /// that differs. Identical data returns 0; a file that only grew returns just Size. Hash is
        /// never set here. The stored CreationTime, LastAccessTime and LastWriteTime must all have
        /// values, because .Value on a null DateTime? throws InvalidOperationException.
        /// </summary>
        public static FileUpdatedElement CompareFileElements(Shared.Windows.FileData filedata, FileItemModel file)
        {
            FileUpdatedElement ret = 0;
            // String.Compare with no options is case-sensitive and culture-aware. So "a.txt"
            // against "A.txt" sets Name.
            if (String.Compare(filedata.Name, file.FileName) != 0) ret |= FileUpdatedElement.Name;
            if (filedata.Attributes != file.Attributes) ret |= FileUpdatedElement.Attributes;
            // DateTime.Compare compares ticks only. Two times that differ only in Kind still count
            // as equal.
            if (DateTime.Compare(filedata.CreationTime, file.CreationTime.Value) != 0) ret |= FileUpdatedElement.CreationTime;
            if (DateTime.Compare(filedata.LastAccessTime, file.LastAccessTime.Value) != 0) ret |= FileUpdatedElement.LastAccessTime;
            if (DateTime.Compare(filedata.LastWriteTime, file.LastWriteTime.Value) != 0) ret |= FileUpdatedElement.LastWriteTime;
            if (filedata.Length != file.FileSize) ret |= FileUpdatedElement.Size;
            return ret;
        }
      }
}
