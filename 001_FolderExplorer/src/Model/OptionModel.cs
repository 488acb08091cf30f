/*
 * Holds the application options that a property editor lays out from the PropertyExtension
 * attributes. These cover thread count, which folder and file attribute types to search, name
 * anonymization, which file elements to compare, and the hash method. The bool properties marked
 * IsGroup hold no setting; they carry the group headers that split the editor into four sections.
 * Defaults come from the field initializers and are written a second time in Reset, so the two
 * lists must be kept in step. Every setter raises PropertyChanged even when the value is
 * unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;

namespace FolderExplorer.Model
{
    /// <summary>
    /// Stacks the editor's groups vertically.
    /// </summary>
    [PropertyExtension(Orientation = LayoutOrientation.Vertical)]
    public class OptionModel : Shared.BindableObject
    {
        public OptionModel()
        {
        }

        /// <summary>
        /// The bool value is unused; only the attribute's Header matters.
        /// </summary>
        [PropertyExtension(IsGroup = true, Header = "基本設定")]
        public bool GroupText1 { get; set; }

        /// <summary>
        /// The header shows a range of 1 to 32, but the setter stores any int without checking it.
        /// </summary>
        [PropertyExtension(IsMember = true, Header = "検索スレッド数(1~32)", HeaderWidth = 150,
            Description = "デフォルト３。低速ストレージ/NWでは多めのスレッド数を指定します。",
            ControlWidth = 50
            )]
        public int ThreadCount
        {
            get { return this._ThreadCount; }
            set
            {
                this._ThreadCount = value;
                this.RaisePropertyChanged("ThreadCount");
            }
        }
        /// <summary>
        /// The default of 3 is repeated in Reset and in the SearchParameter constructor.
        /// </summary>
        private int _ThreadCount = 3;

        /// <summary>
        /// The flags value is edited as a set of check boxes wrapped in a 310-wide panel. Each
        /// check box is 145 wide, so two fit on a row.
        /// </summary>
        [PropertyExtension(
            IsMember = true, Header = "検索するフォルダー種別", HeaderWidth = 150,
            Control = typeof(CheckBox), Layout = typeof(WrapPanel), ControlWidth = 310, ItemWidth = 145
            )]
        public SearchFolderType SearchFolderType
        {
            get { return _SearchFolderType; }
            set
            {
                this._SearchFolderType = value;
                this.RaisePropertyChanged("SearchFolderType");
            }
        }
        /// <summary>
        /// All eleven listed folder types are searched by default.
        /// </summary>
        private SearchFolderType _SearchFolderType = SearchFolderType.Hidden |
                                                     SearchFolderType.System |
                                                     SearchFolderType.Archive |
                                                     SearchFolderType.ReadOnly |
                                                     SearchFolderType.Normal |
                                                     SearchFolderType.Encrypted |
                                                     SearchFolderType.Compressed |
                                                     SearchFolderType.Offline |
                                                     SearchFolderType.NotContentIndexed |
                                                     SearchFolderType.Pinned |
                                                     SearchFolderType.Unpinned;


        [PropertyExtension(
            IsMember = true, Header = "検索するファイル種別", HeaderWidth = 150,
            Control = typeof(CheckBox), Layout = typeof(WrapPanel), ControlWidth = 310, ItemWidth = 145
            )]
        public SearchFileType SearchFileType
        {
            get { return _SearchFileType; }
            set
            {
                this._SearchFileType = value;
                this.RaisePropertyChanged("SearchFileType");
            }
        }
        /// <summary>
        /// Has the same eleven defaults as the folder types, in the same order.
        /// </summary>
        private SearchFileType _SearchFileType = SearchFileType.Hidden |
                                             SearchFileType.System |
                                             SearchFileType.Archive |
                                             SearchFileType.ReadOnly |
                                             SearchFileType.Normal |
                                             SearchFileType.Encrypted |
                                             SearchFileType.Compressed |
                                             SearchFileType.Offline |
                                             SearchFileType.NotContentIndexed |
                                             SearchFileType.Pinned |
                                             SearchFileType.Unpinned;

        [PropertyExtension(IsGroup = true, Header = "匿名化")]
        public bool GroupText2 { get; set; }

        /// <summary>
        /// The backing field is named _AnonymizeFolder, but the notification must use the property
        /// name AnonymizeFolderName, or bindings will not update.
        /// </summary>
        [PropertyExtension(IsMember = true, Header = "フォルダー名", Content = "匿名化をする",
            HeaderWidth = 150, Description = "フォルダー名を匿名化(Dxxxxxxx)します。"
            )]
        public bool AnonymizeFolderName
        {
            get { return _AnonymizeFolder; }
            set
            {
                this._AnonymizeFolder = value;
                this.RaisePropertyChanged("AnonymizeFolderName");
            }
        }
        private bool _AnonymizeFolder;

        /// <summary>
        /// Likewise, this notification names AnonymizeFileName rather than its backing field
        /// _AnonymizeFile.
        /// </summary>
        [PropertyExtension(IsMember = true, Header = "ファイル名", Content = "匿名化をする",
            HeaderWidth = 150, Description = "ファイル名を匿名化(Fxxxxxxx)します。"
            )]
        public bool AnonymizeFileName
        {
            get { return _AnonymizeFile; }
            set
            {
                this._AnonymizeFile = value;
                this.RaisePropertyChanged("AnonymizeFileName");
            }
        }
        private bool _AnonymizeFile;

        [PropertyExtension(IsGroup = true, Header = "ファイルの更新検証対象")]
        public bool GroupText3 { get; set; }

        /// <summary>
        /// The check boxes here are 140 wide inside a 300-wide panel, slightly narrower than the
        /// search-type editors.
        /// </summary>
        [PropertyExtension(
            IsMember = true,
            Header = "更新検証対象",
            Control = typeof(CheckBox), Layout = typeof(WrapPanel), ControlWidth = 300, ItemWidth = 140
            )]
        public CompareElement CompareElements
        {
            get { return _CompareElements; }
            set
            {
                this._CompareElements = value;
                this.RaisePropertyChanged("CompareElements");
            }
        }
        /// <summary>
        /// By default five elements are compared. LastAccessTime is left out.
        /// </summary>
        private CompareElement _CompareElements = CompareElement.Attributes
                                                | CompareElement.CreationTime
                                                | CompareElement.LastWriteTime
                                                | CompareElement.Size
                                                | CompareElement.Hash;

        [PropertyExtension(IsGroup = true, Header = "ファイルハッシュ計算")]
        public bool GroupText4 { get; set; }

        [PropertyExtension(IsMember = true, Header = "計算に使用するアルゴリズム",
            Content = "ハッシュアルゴリズム",
            HeaderWidth = 150, Description = "ファイルのハッシュ値を取得する際に使用するアルゴリズム")]
        public HashMethod HashArgorithm
        {
            get { return this._Hash; }
            set
            {
                this._Hash = value;
                this.RaisePropertyChanged("HashArgorithm");
            }
        }
        /// <summary>
        /// A new instance starts with MD5, and Reset sets MD5 again.
        /// </summary>
        private HashMethod _Hash = HashMethod.MD5;

        /// <summary>
        /// Restores the defaults set by the field initializers.
        /// </summary>
        public override void Reset()
        {
            // Each value goes through its property setter, so every option raises PropertyChanged
            // and a bound editor refreshes.
            this.ThreadCount = 3;
            this.SearchFolderType = SearchFolderType.Hidden |
                         SearchFolderType.System |
                         SearchFolderType.Archive |
                         SearchFolderType.ReadOnly |
                         SearchFolderType.Normal |
                         SearchFolderType.Encrypted |
                         SearchFolderType.Compressed |
                         SearchFolderType.Offline |
                         SearchFolderType.NotContentIndexed |
                         SearchFolderType.Pinned |
                         SearchFolderType.Unpinned;

            this.SearchFileType = SearchFileType.Hidden |
                                  SearchFileType.System |
                                  SearchFileType.Archive |
                                  SearchFileType.ReadOnly |
                                  SearchFileType.Normal |
                                  SearchFileType.Encrypted |
                                  SearchFileType.Compressed |
                                  SearchFileType.Offline |
                                  SearchFileType.NotContentIndexed |
                                  SearchFileType.Pinned |
                                  SearchFileType.Unpinned;
            this.AnonymizeFolderName = false;
            this.AnonymizeFileName = false;

            // Must match the five-flag default in the _CompareElements initializer.
            this.CompareElements = CompareElement.Attributes
                                 | CompareElement.CreationTime
                                 | CompareElement.LastWriteTime
                                 | CompareElement.Size
                                 | CompareElement.Hash;

            this.HashArgorithm = HashMethod.MD5;
        }
    }
}
