/*
 * Runs the main window of a folder-scanning tool: a chosen folder goes to ParseFolder, the
 * resulting FolderNode roots are shown in a tree whose selection feeds seven grids, and
 * FolderDatabase loads or saves those roots to a file. Engine events reach the UI through
 * Dispatcher.Invoke, and a 200 ms timer refreshes the status-bar totals during a scan. Each search
 * walks the roots on a pool thread and fills a new result tab. Context menus are built by item
 * position, enabled by selection when they open, and dispatched in Menu_Click; RootFolderNode, the
 * ID counters, DataFileName and IsDataUpdated are the shared state the command guards check.
 */
using Shared.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Extension;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;
using System.Windows.Data;
using System.Windows.Extension;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace FolderExplorer
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region 内部クラス

        /// <summary>
        /// ステータスバーに表示するメッセージログクラス
        /// </summary>
        public class LogItem
        {
            public FolderNode Folder { get; set; }      // LogItemに対応するフォルダ、無い場合はNULL
            public Model.FileItemModel File { get; set; }      // LogItemに対応するファイル、無い場合はNULL
            public string Message { get; set; }  // LogItemに対応するメッセージ

            /// <summary>
            /// Returning Message makes anything that shows the entry through ToString display the
            /// same text that the log list shows through its DisplayMemberPath of Message.
            /// </summary>
            public override string ToString()
            {
                return Message;
            }
        }

        /// <summary>
        /// MainWindow.MenuClickの引数タグクラス
        /// </summary>
        public class MenuTag
        {
            /// <summary>
            /// BuildMenu attaches a MenuTag to each context menu item, and Menu_Click reads Control
            /// from it to find the list, grid or tree the item acts on.
            /// </summary>
            public Control Control { get; set; }
            /// <summary>
            /// ControlType decides which of the three menu enums MenuID is read against in
            /// Menu_Click, because the same number means different items in different layouts.
            /// </summary>
            public ControlType ControlType { get; set; }
            /// <summary>
            /// MenuID is the item's enum value cast to int, and that value equals the item's
            /// position in its menu, separators included.
            /// </summary>
            public int MenuID { get; set; }
        }

        /// <summary>
        /// MainWindow.MenuClickの引数タグクラス
        /// </summary>
        public class ContextMenuTag
        {
            /// <summary>
            /// ContextMenuTag sits on the ContextMenu itself rather than on its items, so
            /// ContextMenu_ContextMenuOpening can find the owning control and its layout before any
            /// item is clicked.
            /// </summary>
            public Control Control { get; set; }
            public ControlType ControlType { get; set; }
        }

        /// <summary>
        /// 各リストとグリッドのコンテキストメニュー識別ID
        /// </summary>
        public enum ControlType
        {
            /// <summary>
            /// InitializeListContextMenu chooses the menu layout from this value: Log and the five
            /// grids ErrorList through FileTypeList get the LogMenu items, SearchResult, FileList
            /// and FolderList get the FileListMenu items, and FolderTree gets the FolderTreeMenu
            /// items.
            /// </summary>
            FolderTree,
            Log,
            SearchResult,
            FileList,
            FolderList,
            ErrorList,
            CreateDateList,
            LastAccessDateList,
            LastWriteDateList,
            FileTypeList
        }

        /// <summary>
        /// As in FileListMenu, each value, separators included, equals its item's position in the
        /// folder tree menu: UpdateFolder is 0, OpenInFileExplorer 2 and Property 6. The build
        /// order in InitializeListContextMenu and the cases in Menu_Click both depend on this
        /// match.
        /// </summary>
        public enum FolderTreeMenu
        {
            UpdateFolder,       // フォルダツリー表示のみ
            Separator1,
            OpenInFileExplorer, // フォルダツリー表示のみ
            CopyFullPath,
            CopyFileToClipboard,
            Separator2,
            Property,
        }

        /// <summary>
        /// Values 0 to 4 match the five entries, the separator at 2 included, of the menu given to
        /// the log list and the five summary grids; ContextMenu_ContextMenuOpening indexes
        /// menu.Items directly with these values.
        /// </summary>
        public enum LogMenu 
        { 
            SelectAll ,
            ClearSelection ,
            Separator,
            ExportList ,
            CopyList ,
        }
        /// <summary>
        /// Separators take values too, so each member equals its item's position in the menu. For
        /// example, Property is 15, the sixteenth item. Adding or reordering items means changing
        /// this enum and the build order in InitializeListContextMenu together.
        /// </summary>
        public enum FileListMenu
        {
            OpenInFileExplorer,
            CopyFullPath,
            OpenFile,
            EditFile,
            Separator1,
            SelectAll,
            ClearSelection,
            Separator2,
            CopyFileToClipboard,
            CutFile,
            DeleteFile,
            Separator3,
            ExportList,
            CopyList,
            Separator4,
            Property,
        }

        /// <summary>
        /// 検索用結果格納用クラス
        /// </summary>
        public class SearchResult
        {
            /// <summary>
            /// Ties one search's result collection to the ListBox that shows it and the TabItem
            /// that holds that list; Search creates a new instance for every search and keeps it in
            /// listSearchResult.
            /// </summary>
            public ObservableCollection<LogItem> ResultList { get; set; } = null;

            /// <summary>
            /// WriteSearchLog invokes on this ListBox's dispatcher, so results are always inserted
            /// on the thread that owns the list even though the search runs on a pool thread.
            /// </summary>
            public ListBox ListBox { get; set; } = null;

            public TabItem Tab { get; set; } = null;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// メニューとボタンから呼ばれる共通コマンド
        /// </summary>
        public static RoutedCommand Command = new RoutedCommand("Command", typeof(MainWindow));

        /// <summary>
        /// ステータスタブコントロールに表示されているコレクションクラス
        /// </summary>
        private ObservableCollection<TabItem> collectionStatusTab { get; set; }

        /// <summary>
        /// ステータスタブ内の検索結果タブ
        /// </summary>
        private TabItem tabLog { get; set; }

        /// <summary>
        /// ログが表示されているリストボックスコントロール
        /// </summary>
        private ListBox listBoxLog { get; set; }

        /// <summary>
        /// 検索結果保持用
        /// </summary>
        private List<SearchResult> listSearchResult { get; set; }

        /// <summary>
        /// ログのコレクションクラス
        /// </summary>
        private ObservableCollection<LogItem> Log { get; set; } = null;
        /// <summary>
        /// 起動時の指定パラメータ
        /// </summary>
        public CommandParameter Parameter { get; set; } = null;
        /// <summary>
        /// In the code shown only the IsDirty setter raises this, through RaisePropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // The null check skips raising when no listener is attached; invoking a null delegate
            // would throw a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region ダーティーフラグプロパティ
        /// <summary>
        /// Backing field for IsDirty; SelectFolder sets the property to true each time a scan
        /// starts.
        /// </summary>
        private bool isdirty;
        // データベースベースのツリーが作成されているかどうか
        public bool IsDirty
        {
            get
            {
                return this.isdirty;
            }
            set
            {
                // Assigning the value it already holds returns early, so listeners are told only
                // of real changes and no event fires on repeated sets.
                if (value == this.isdirty) return;

                this.isdirty = value;
                this.RaisePropertyChanged("IsDirty");
            }
        }
        #endregion

        /// <summary>
        /// メインオプションをファイルに保存するファイル名
        /// </summary>
        private readonly string OptionFileName = Shared.Directories.LocalConfigDirectory + @"\options.cfg";

        /// <summary>
        /// オブジェクトロック用
        /// </summary>
        private object _lockObject = new object();

        /// <summary>
        /// ファイル列情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsFile = "";

        /// <summary>
        /// フォルダ列情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsFolder = "";

        /// <summary>
        /// エラーファイル列情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsErrorFile = "";

        /// <summary>
        /// ファイルタイプ別情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsFileTypes = "";

        /// <summary>
        /// 最終アクセス日別情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsLastAccess = "";

        /// <summary>
        /// 最終書き込み日別情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsLastWrite = "";

        /// <summary>
        /// 作成日別情報を保存するリストビューのファイル情報を読み出したり保存するパス
        /// </summary>
        private string columnsCreation = "";

        /// <summary>
        /// ウィンドウ情報を保存するファイルのパス
        /// </summary>
        private string windowFile = "";

        #endregion

        #region コンストラクタ

        /// <summary>
        /// MainWindow クラスのデフォルトコンストラクタ
        /// UIとして、各種ボタンやメニューに対するコマンド定義と、各リストコントロールに対するコンテキストメニューを作成し、変数の初期化を行う
        /// </summary>
        public MainWindow()
        {
            // Log is set to null here and created further down, after the context menus are built;
            // the log ListBox is bound to it as soon as it exists.
            this.Log = null;
            Parameter = null;

            // WPFコンポーネントの初期化
            InitializeComponent();

            // 検索結果格納用
            this.listSearchResult = new List<SearchResult>();

            //  ステータスタブコントロールの初期化
            this.collectionStatusTab = new ObservableCollection<TabItem>();
            // Binding the tab control to an ObservableCollection lets ResetStatusTab rebuild the
            // whole tab strip just by clearing and refilling the collection.
            this.tabControllStatus.ItemsSource = this.collectionStatusTab;

            //  ステータスタブコントロールのログタブコントロールの初期化
            this.tabLog = new TabItem();
            this.tabLog.Header = Properties.Resources.Log;
            this.tabLog.Width = 75;
            Grid logGrid = new Grid();
            this.listBoxLog = new ListBox();
            // Multiple selection makes each click toggle one log entry; the Select All, Clear
            // Selection, Export and Copy List items of the log menu then act on that selection.
            this.listBoxLog.SelectionMode = SelectionMode.Multiple;
            logGrid.Children.Add(this.listBoxLog);
            this.tabLog.Content = logGrid;

            // ResetStatusTab reads collectionStatusTab, tabLog and listSearchResult, all created
            // above, so it must come after them; at this point it shows only the empty log tab.
            ResetStatusTab();
            // タイトルバーテキストの作成
            this.ApplicationName = Shared.Directories.ApplicationName + " " + Shared.Directories.ApplicationVersion;

            /// メニュー作成
            InitializeListContextMenu(this.listBoxLog, ControlType.Log);
            // Each list, grid and the tree get their menu here exactly once; calling
            // InitializeListContextMenu again for the same control would attach its KeyDown and
            // ContextMenuOpening handlers a second time.
            InitializeListContextMenu(this.dataGridFiles, ControlType.FileList);
            InitializeListContextMenu(this.dataGridFolders, ControlType.FolderList);
            InitializeListContextMenu(this.treeView, ControlType.FolderTree);
            InitializeListContextMenu(this.dataGridErrorFiles, ControlType.ErrorList);
            InitializeListContextMenu(this.dataGridLastWrite, ControlType.LastWriteDateList);
            InitializeListContextMenu(this.dataGridCreation, ControlType.CreateDateList);
            InitializeListContextMenu(this.dataGridLastAccess, ControlType.LastAccessDateList);
            InitializeListContextMenu(this.dataGridFileTypes, ControlType.FileTypeList);

            // ログ表示用
            this.Log = new ObservableCollection<LogItem>();
            // From here on WriteLog can insert into Log; the log list shows only each entry's
            // Message, which carries the timestamp prefix that WriteLog adds.
            this.listBoxLog.ItemsSource = this.Log;
            this.listBoxLog.DisplayMemberPath = "Message";

            // ログ出力のゲマイシャフトを作っておく
            Shared.Directories.PrepareDirectories();

            // ファイルごとの変数の初期化
            this.columnsFile = Shared.Directories.LocalConfigDirectory + @"\View.colFile";
            // Each grid keeps its column widths in its own file under LocalConfigDirectory;
            // Window_Loaded imports them and Window_Closing exports them, so the names must stay
            // in step between both.
            this.columnsFolder = Shared.Directories.LocalConfigDirectory + @"\View.colFolder";
            this.columnsErrorFile = Shared.Directories.LocalConfigDirectory + @"\View.colErrorFile";
            this.columnsFileTypes = Shared.Directories.LocalConfigDirectory + @"\View.colFileType";
            this.columnsCreation = Shared.Directories.LocalConfigDirectory + @"\View.colCreation";
            this.columnsLastAccess = Shared.Directories.LocalConfigDirectory + @"\View.colLastAccess";
            this.columnsLastWrite = Shared.Directories.LocalConfigDirectory + @"\View.colLastWrite";
            // LoadPosition in Window_Loaded and SavePosition in Window_Closing use this file for
            // the window placement.
            this.windowFile = Shared.Directories.LocalConfigDirectory + @"\View.wnd";

            // ルートフォルダコレクションの初期化
            this.RootFolderNode = new ThreadSafeObservableCollection<FolderNode>();
            // The tree stays unbound until a scan or a database load attaches RootFolderNode to
            // it.
            this.treeView.ItemsSource = null;

            // インスタンスの初期化
            this.folderDatabase = new FolderDatabase();
            // parseFolder has to exist before LoadOptions runs, because LoadOptions pushes the
            // loaded options into parseFolder.Parameter.
            this.parseFolder = new ParseFolder();
            this.LoadOptions();

            // イベントハンドラの登録
            this.parseFolder.StatusEvent += new EventHandler<FolderEventArgs>(this.OnStatusChanged);
            // Each handler wraps its UI work in Dispatcher.Invoke, which runs it on the UI thread
            // whichever thread raised the engine event.
            this.parseFolder.StartedEvent += new EventHandler<FolderEventArgs>(this.ParseFolder_StartedEvent);
            this.parseFolder.CompletedEvent += new EventHandler<FolderEventArgs>(this.ParseFolder_CompletedEvent);

            // イベントハンドラの登録
            this.folderDatabase.StatusEvent += new EventHandler<FolderEventArgs>(this.OnStatusChanged);
            this.folderDatabase.StartedEvent += new EventHandler<FolderEventArgs>(this.FolderDatabase_StartedEvent);
            this.folderDatabase.CompletedEvent += new EventHandler<FolderEventArgs>(this.FolderDatabase_CompletedEvent);
            // Any property change on the database refreshes the progress bar through
            // FolderDatabase_PropertyChanged, which reads Progress each time.
            this.folderDatabase.PropertyChanged += new PropertyChangedEventHandler(this.FolderDatabase_PropertyChanged);

            // ステータスタイマーの登録
            this.statusTimer = new DispatcherTimer();
            // With a 200 ms interval the status bar totals are recomputed five times a second;
            // SelectFolder starts the timer and ParseFolder_CompletedEvent stops it.
            this.statusTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            this.statusTimer.Tick += new EventHandler(this.StatusTimer_Tick);

            // 初期化
            this.ClearAll();
        }

        #endregion

        #region 変数宣言
        // クリップボードにHTML形式でパスを渡す際のテンプレート
        private const string PathUrl = "Version:0.9\r\nStartHTML:<<<<<<<1\r\nEndHTML:<<<<<<<2\r\nStartFragment:<<<<<<<3\r\nEndFragment:<<<<<<<4\r\nSourceURL: {0}\r\n<html>\r\n<body>\r\n<!--StartFragment-->\r\n<a href='{0}'>{1}</a>\r\n<!--EndFragment-->\r\n</body>\r\n</html>";

        // 全体解析用のクラス
        private DispatcherTimer statusTimer = null;

        // データベースアクセス用のインスタンス
        private FolderDatabase folderDatabase = null;

        // 解析エンジン用のインスタンス
        private ParseFolder parseFolder = null;

        // メインオプションを保存するクラス
        private Model.OptionModel Options = null;

        // 保存ファイル名
        private string DataFileName = null;

        // アプリケーションタイトル用
        private string ApplicationName = null;

        // データを更新されたかどうか
        private bool IsDataUpdated = false;

        // フォルダ名を検索対象にするかどうか
        private bool IsSearchFolder = false;

        // フファイル名を検索対象にするかどうか
        private bool IsSearchFile = false;

        // 正規表現で検索するかどうか
        private bool IsSearchRegex = false;

        // 正規表現オブジェクト
        private Regex SearchRegex = null;

        //　フィルタ対象コレクション
        private ICollectionView collectionViewFiles = null;

        #region 表示コントロール用(委任先)
        //　表示用のルートフォルダ情報
        private ThreadSafeObservableCollection<FolderNode> RootFolderNode;
        #endregion

        #region ID連番管理

        //　フォルダ一覧ID用
        private long FolderIndex;
        //　ファイル一覧ID用
        private long FileIndex;
        //　エラーファイル一覧ID用
        private long ErrorFileIndex;
        //　作成日一覧ID用
        private long CreationDateIndex;
        //　最終アクセス日用
        private long LastAccessDateIndex;
        //　最終書込日用
        private long LastWriteDateIndex;
        //　ファイルタイプ用
        private long FileTypeIndex;

        #endregion
        #endregion

        #region ログ出し関連

        /// <summary>
        /// ログリストにログエントリを追加する
        /// </summary>
        /// <param name="log">ログ</param>
        private void WriteLog(string log)
        {
            // Dispatcher.Invoke runs the insert on the list's UI thread and waits for it, so
            // engine callbacks and worker threads can log directly. Inserting at index 0 keeps the
            // newest entry at the top.
            this.listBoxLog.Dispatcher.Invoke(
                () =>
                {
                    // Every message gets a yyyy/MM/dd HH:mm:ss timestamp followed by three spaces;
                    // Folder and File stay null, so this entry links to nothing in the tree.
                    this.Log.Insert(0, new LogItem { Message = string.Format("{0:yyyy/MM/dd HH:mm:ss}   {1}", DateTime.Now, log), Folder = null, File = null });
                });
        }

        /// <summary>
        /// ログリストにログエントリを追加する
        /// runパラメータを指定した場合にログの右クリックメニューがカレントフォルダを移動する
        /// </summary>
        /// <param name="log">ログ</param>
        /// <param name="file">ファイル</param>
        private void WriteLog(string log, FolderNode folder, Model.FileItemModel file=null)
        {
            this.listBoxLog.Dispatcher.Invoke(
                () =>
                {
                    // Same as the plain overload except that the entry keeps the folder and the
                    // optional file, for handlers that navigate from a log item.
                    this.Log.Insert(0, new LogItem { Message = string.Format("{0:yyyy/MM/dd HH:mm:ss}   {1}", DateTime.Now, log), Folder = folder, File = file });
                });
        }

        /// <summary>
        /// 検索結果リストにログエントリを追加する
        /// </summary>
        /// <param name="log">ログ</param>
        /// <param name="file">ファイル</param>
        private void WriteSearchLog(string log, SearchResult result)
        {
            // Search entries carry no timestamp: the message is exactly the path, which
            // ListAndGrid_MouseDoubleClick and Menu_Click reuse as a file or folder path.
            result.ListBox.Dispatcher.Invoke(
                () =>
                {
                    // Invoke waits for the insert, so by the time the search task ends every hit
                    // is already in ResultList and the count Search reads afterwards is complete.
                    result.ResultList.Insert(0, new LogItem { Message = log, Folder = null, File = null });
                });
        }

        /// <summary>
        /// 検索結果リストにログエントリを追加する
        /// runパラメータを指定した場合に検索結果の右クリックメニューがカレントフォルダを移動する
        /// </summary>
        /// <param name="log">ログ</param>
        /// <param name="file">ファイル</param>
        private void WriteSearchLog(string log, SearchResult result, FolderNode folder, Model.FileItemModel file = null)
        {
            result.ListBox.Dispatcher.Invoke(
                () =>
                {
                    // Keeping the FolderNode on the entry lets
                    // listBoxSearchResult_SelectionChanged expand and select that folder in the
                    // tree when the hit is clicked.
                    result.ResultList.Insert(0, new LogItem { Message = log, Folder = folder, File = file });
                });
        }

        #endregion

        #region フォルダツリーの生成

        /// <summary>
        /// フォルダ一覧表示のフィルター用コールバック
        /// </summary>
        /// <param name="obj">フィルター対象オブジェクト</param>
        /// <returns></returns>
        private bool Filter(object obj)
        {
            // Filter callback that Window_Loaded attaches to the file grid's default view; it
            // returns true for every item, so the view hides nothing.
            var item = (FolderNode)obj;
            return (true);
        }
        #endregion

        #region 検索処理

        /// <summary>
        /// ステータスタブコントロールに検索結果タブを追加
        /// </summary>
        private void ResetStatusTab()
        {
            // Rebuilds the status tabs from scratch: the log tab first, then one tab per entry in
            // listSearchResult in the order the searches were run.
            this.collectionStatusTab.Clear();
            this.collectionStatusTab.Add(this.tabLog);
            foreach (var x in this.listSearchResult)
            {
                this.collectionStatusTab.Add(x.Tab);
            }

            // The log tab is selected and focused after every rebuild; Search moves focus to its
            // own tab only once its results are in.
            this.tabLog.IsSelected = true;
            this.tabLog.Focus();
        }
        #endregion

        #region ユーティリティ関数

        /// <summary>
        /// アプリケーションタイトルにファイル名を追加
        /// </summary>
        private void UpdateApplicationTitle()
        {
            // With no data file name the title is just the application name and version; otherwise
            // " - " and the data file path are appended to it.
            if (string.IsNullOrWhiteSpace(this.DataFileName))
            {
                this.Title = ApplicationName;
            }
            else
            {
                this.Title = ApplicationName + " - " + DataFileName;
            }
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// フォルダツリーを作成するためにフォルダ名を指定する
        /// targetfolderにパスが指定してあればダイアログ操作を飛ばしてツリー作成をはじめる
        /// </summary>
        /// <param name="targetfolder">フォルダのパス、ダイアログで取得する場合はnullを渡す</param>
        private void SelectFolder(string targetfolder)
        {
            // A non-empty targetfolder skips the dialog entirely, which is how the command-line
            // search path starts a scan; the dialog object is still created and disposed either
            // way.
            using (var dlg = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog())
            {
                dlg.IsFolderPicker = true;
                dlg.InitialDirectory = Properties.Settings.Default.ParseFolderPath;
                dlg.EnsurePathExists = true;
                dlg.RestoreDirectory = false;
                dlg.Title = Properties.Resources.PleaseSelectParseFolder;
                if (string.IsNullOrWhiteSpace(targetfolder))
                {
                    if (dlg.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
                    {
                        targetfolder = dlg.FileName;
                        // The parent of the chosen folder is stored, so the next dialog opens one
                        // level above the last pick.
                        Properties.Settings.Default.ParseFolderPath = Path.GetDirectoryName(dlg.FileName);
                        Properties.Settings.Default.Save();
                    }
                }
                // A cancelled dialog leaves targetfolder empty and the method ends with nothing
                // changed.
                if (!string.IsNullOrWhiteSpace(targetfolder))
                {
                    bool IsChecked = false;
                    // Refuses a folder that is already a root by comparing lowercased full paths,
                    // so C:\Data and c:\data count as the same folder.
                    foreach (var x in this.RootFolderNode)
                    {
                        if (x.FolderFullName.ToLower() == targetfolder.ToLower())
                        {
                            IsChecked = true;
                            break;
                        }
                    }
                    if (IsChecked)
                    {
                        MessageBox.Show(Properties.Resources.MessageAlreadyExplored, Properties.Resources.MessageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    // A path that does not exist on disk is passed over without any message.
                    if (Directory.Exists(targetfolder))
                    {
                        // ClearForSearch detaches the grids and resets the title, path box and
                        // flags but leaves RootFolderNode, so earlier roots stay in the tree
                        // beside the new one.
                        this.ClearForSearch();
                        this.textBoxPath.Text = targetfolder;
                        this.IsDirty = true;
                        // Setting ItemsSource to null and then back makes the tree rebind to
                        // RootFolderNode.
                        this.treeView.ItemsSource = null;
                        this.treeView.ItemsSource = this.RootFolderNode;
                        // The options are copied into the engine right before Parse, so changes
                        // made in the options dialog apply to this scan.
                        this.parseFolder.Parameter.SetParameters(this.Options);
                        var ret = this.parseFolder.Parse(targetfolder);
                        // The root node from Parse is added to RootFolderNode, and the timer then
                        // refreshes the totals until ParseFolder_CompletedEvent stops it.
                        this.RootFolderNode.Add(ret.Result);
                        this.statusTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// フォルダツリーの更新処理
        /// 現在表示しているフォルダにぶら下がる情報を再構築する
        /// </summary>
        /// <param name="node">再読込するフォルダノード</param>
        private async Task UpdateFolder(FolderNode node)
        {
            // A null node means the tree's current selection; both Menu_Click and
            // CommandBinding_Executed pass null.
            if (node == null)
            {
                node = (FolderNode)this.treeView.SelectedItem;
            }
            // The node's folder must still exist on disk; no selection or a deleted folder shows
            // the no-target error instead of updating.
            if ((node != null) && (Directory.Exists(node.FolderFullName)))
            {
                this.parseFolder.Parameter.SetParameters(this.Options);
                // Callers do not await UpdateFolder, so control returns to the UI while the engine
                // rebuilds the subtree below the node.
                await this.parseFolder.Update(node);
            }
            else
            {
                MessageBox.Show(Properties.Resources.MessageNoTarget, Properties.Resources.MessageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 検索処理の非同期呼び出し
        /// </summary>
        /// <param name="key">検索キー文字列</param>
        private async void Search(string key)
        {
            // Every search gets its own SearchResult with a new list and tab, so earlier result
            // tabs stay until ClearAll empties listSearchResult.
            SearchResult result = new SearchResult();

            result.ResultList = new ObservableCollection<LogItem>();
            result.ListBox = new ListBox();
            // Extended selection allows Shift and Ctrl ranges, which the Copy File, Cut and Delete
            // items of the context menu act on through fileNameCollection.
            result.ListBox.SelectionMode = SelectionMode.Extended;
            result.ListBox.MouseDoubleClick += new MouseButtonEventHandler(this.ListAndGrid_MouseDoubleClick);
            result.ListBox.SelectionChanged += new SelectionChangedEventHandler(this.listBoxSearchResult_SelectionChanged);
            result.ListBox.ItemsSource = result.ResultList;
            // Search results use the FileListMenu layout, the same as the file and folder grids.
            InitializeListContextMenu(result.ListBox, ControlType.SearchResult);

            Grid gridSearch = new Grid();
            gridSearch.Children.Add(result.ListBox);
            result.Tab = new TabItem();
            result.Tab.Content = gridSearch;
            // The tab's Tag points back at its SearchResult.
            result.Tab.Tag = result;
            // Adding the result before ResetStatusTab makes the new, still empty tab appear at
            // once while the search runs.
            this.listSearchResult.Add(result);

            this.ResetStatusTab();

            // The checkbox states are copied into fields that SearchFolder reads on the worker, so
            // toggling a checkbox during a search does not change that search.
            this.IsSearchFolder = this.checkBoxSearchFolder.IsChecked.Value;
            this.IsSearchFile = this.checkBoxSearchFile.IsChecked.Value;
            this.IsSearchRegex = this.checkBoxSearchRegex.IsChecked.Value;

            Task task;
            if (this.IsSearchRegex)
            {
                // Matching ignores case in both modes. The regex is built on the UI thread before
                // the task is created; an invalid pattern is reported and its empty tab taken back.
                try
                {
                    this.SearchRegex = new Regex(key, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                }
                catch (ArgumentException ex)
                {
                    this.listSearchResult.Remove(result);
                    this.ResetStatusTab();
                    MessageBox.Show(ex.Message, Properties.Resources.MessageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The work runs on a pool thread through new Task and Start; each hit is posted
                // back to the UI through WriteSearchLog.
                task = new Task(() => SearchFolderMain(this.RootFolderNode, this.SearchRegex, result));
            }
            else
            {
                task = new Task(() => SearchFolderMain(this.RootFolderNode, key, result));
            }

            // The start of the search is logged before the task starts; the completion entry
            // follows once it ends.
            this.WriteLog(Properties.Resources.LogStartSearch);

            task.Start();

            // Awaiting resumes on the UI thread, where the log entry and tab header can be updated
            // with the final count.
            await task;

            this.WriteLog(Properties.Resources.LogSearchCompleted + " " + result.ResultList.Count + " " + Properties.Resources.LogItemsFound);
            // For 12 hits the header reads the TabSearchResult text followed by " : 12", and the
            // tab then takes focus.
            result.Tab.Header = Properties.Resources.TabSearchResult + " : " + result.ResultList.Count;
            result.Tab.Focus();
        }

        /// <summary>
        /// Searches each root in turn; this string overload and the Regex overload below differ
        /// only in how a name is tested.
        /// </summary>
        private async Task SearchFolderMain(ThreadSafeObservableCollection<FolderNode> nodes, string key, SearchResult result)
        {
            foreach (var node in nodes)
            {
                await SearchFolder(node, key, result);
            }
        }
        private async Task SearchFolderMain(ThreadSafeObservableCollection<FolderNode> nodes, Regex regex, SearchResult result)
        {
            foreach (var node in nodes)
            {
                await SearchFolder(node, regex, result);
            }
        }

        /// <summary>
        /// Depth-first walk: the folder's own name first, then its files, then each child
        /// recursively. Since every hit is inserted at index 0, the result list shows the last hit
        /// found at the top.
        /// </summary>
        private async Task SearchFolder(FolderNode node, string key, SearchResult result)
        {
            // フォルダ名検索
            if (this.IsSearchFolder)
            {
                // Case-insensitive substring test, so the key doc matches a folder named MyDocs.
                if (node.FolderName.Contains(key, StringComparison.OrdinalIgnoreCase))
                {
                    WriteSearchLog(node.FolderFullName, result, node);
                }
            }

            // ファイル名検索
            if (this.IsSearchFile)
            {
                foreach (var file in node.Files)
                {
                    if (file.FileName.Contains(key, StringComparison.OrdinalIgnoreCase))
                    {
                        // File hits are reported as the folder path, a backslash and the file
                        // name, and keep both the node and the file for navigation.
                        WriteSearchLog(node.FolderFullName + @"\" + file.FileName, result, node, file);
                    }
                }
            }
            foreach (var child in node.Children)
            {
                await SearchFolder(child, key, result);
            }
        }

        /// <summary>
        /// Same walk with a regex; IsMatch finds the pattern anywhere in the name, so a pattern
        /// must use ^ and $ to test the whole name, and IgnoreCase from Search applies here too.
        /// </summary>
        private async Task SearchFolder(FolderNode node, Regex regex, SearchResult result)
        {
            // フォルダ名検索
            if (this.IsSearchFolder)
            {
                if (regex.IsMatch(node.FolderName))
                {
                    WriteSearchLog(node.FolderFullName, result, node);
                }
            }

            // ファイル名検索
            if (this.IsSearchFile)
            {
                foreach (var file in node.Files)
                {
                    if (regex.IsMatch(file.FileName))
                    {
                        WriteSearchLog(node.FolderFullName + @"\" + file.FileName, result, node, file);
                    }
                }
            }
            foreach (var child in node.Children)
            {
                await SearchFolder(child, regex, result);
            }
        }

        #endregion

        #region オプション

        /// <summary>
        /// オプションダイアログの表示、メインオプションでのみ使用
        /// </summary>
        private void OptionsDialog()
        {
            ///あらたにオプションを読み込み直す
            this.LoadOptions();

            /// オプションダイアログの生成
            Shared.Dialog.PropertyDialog dialog = new Shared.Dialog.PropertyDialog();

            /// オプションダイアログの入力をメインオプションに設定
            dialog.ItemSource = this.Options;

            // ウィンドウサイズパラメータ
            dialog.Width = 545;
            // Fixed dialog size of 545 by 770.
            dialog.Height = 770;
            // Centers the dialog over the window: with the window at Left 100 and Width 1145 the
            // dialog starts at 100 + (1145 - 545) / 2 = 400; Top follows the same formula with the
            // heights.
            dialog.Left = this.Left + ((this.Width - dialog.Width) / 2);
            dialog.Top = this.Top + ((this.Height - dialog.Height) / 2);

            // ダーティを解除
            this.Options.IsDirty = false;

            /// ダイアログ表示
            var ret = dialog.ShowDialog();

            /// OKボタン押下
            if (ret.Value)
            {
                // オプションを保存
                this.SaveOptions();

            }
            // 保存したオプションを再度読み込む
            // The dialog edits this.Options in place, so Cancel reads the options file again too.
            this.LoadOptions();
        }

        /// <summary>
        /// Opens a FilePropertyDialog only when the control is a DataGrid whose selected item is a
        /// FileItemModel; any other control or selection has no effect. PositionToCenter places the
        /// dialog over this window before the modal call.
        /// </summary>
        private void FileAndFolderPropertyDialog(Control control)
        {
            if (control is DataGrid)
            {
                DataGrid grid = (DataGrid)control;
                if (grid.SelectedItem is Model.FileItemModel)
                {
                    var dlg = new FilePropertyDialog((Model.FileItemModel)grid.SelectedItem);
                    dlg.PositionToCenter(this);
                    dlg.ShowDialog();
                }
            }
        }

        #endregion

        #region オプションファイルのロードと保存

        /// <summary>
        /// オプションファイルのロードと反映
        /// </summary>
        private void LoadOptions()
        {
            // オプションのロード
            if (File.Exists(this.OptionFileName))
            {
                // ObjectExtension.Load reads the saved OptionModel back from the file; without the
                // file a new OptionModel with its defaults is used.
                this.Options = (Model.OptionModel)ObjectExtension.Load(this.OptionFileName);
            }
            else
            {
                this.Options = new Model.OptionModel();
            }

            // Clamps ThreadCount to the range 1 to Define.MaxThreadCount: a stored 0 becomes 1 and
            // a value above the maximum becomes the maximum.
            this.Options.ThreadCount = Math.Min(Define.MaxThreadCount, this.Options.ThreadCount);
            this.Options.ThreadCount = Math.Max(1, this.Options.ThreadCount);
            // The three search checkboxes are restored from application settings, not from the
            // options file; Window_Closing writes them back to settings.
            this.checkBoxSearchFolder.IsChecked = Properties.Settings.Default.SearchFolder;
            this.checkBoxSearchFile.IsChecked = Properties.Settings.Default.SearchFile;
            this.checkBoxSearchRegex.IsChecked = Properties.Settings.Default.SearchRegex;

            // This call needs parseFolder to be non-null, which is why the constructor creates the
            // engine before calling LoadOptions.
            parseFolder.Parameter.SetParameters(this.Options);
        }

        /// <summary>
        /// オプションファイルの保存
        /// </summary>
        private void SaveOptions()
        {
            // SaveEx writes to the same file that LoadOptions reads.
            this.Options.SaveEx(this.OptionFileName);
        }

        #endregion

        #region データ処理

        /// <summary>
        /// すべての表示オブジェクトをクリアする
        /// </summary>
        public void ClearAll()
        {
            // コレクションをクリアする
            this.Log.Clear();
            // The log, search tabs and roots are emptied first; ClearForSearch then calls
            // ResetStatusTab, which with listSearchResult already empty leaves only the log tab.
            this.listSearchResult.Clear();
            this.RootFolderNode.Clear();
            // The rest is what a new scan clears too.
            this.ClearForSearch();

            // インデクスの初期化
            this.ResetIndex();
        }

        /// <summary>
        /// ほとんどのデータのインデクスをリセットする
        /// </summary>
        private void ResetIndex()
        {
            // Every counter restarts at 1; ParseFolder_CompletedEvent calls this before numbering
            // and gives the first root the ID 0 itself.
            this.FolderIndex = 1;
            this.FileIndex = 1;
            this.ErrorFileIndex = 1;
            this.CreationDateIndex = 1;
            this.LastAccessDateIndex = 1;
            this.LastWriteDateIndex = 1;
            this.FileTypeIndex = 1;
        }

        /// <summary>
        /// 指定したパスで再検索する前に呼ぶ
        /// </summary>
        public void ClearForSearch()
        {
            // The engine is cleared and every grid detached, so no grid keeps showing rows from
            // the folder selected before.
            this.parseFolder.Clear();
            this.dataGridFiles.ItemsSource = null;
            this.dataGridErrorFiles.ItemsSource = null;
            this.dataGridFolders.ItemsSource = null;
            this.dataGridFileTypes.ItemsSource = null;
            this.dataGridCreation.ItemsSource = null;
            this.dataGridLastAccess.ItemsSource = null;
            this.dataGridLastWrite.ItemsSource = null;

            // The status text and path box are blanked; the timer refills the status text once a
            // new scan starts.
            this.statusLabelStatus.Text = "";
            this.textBoxPath.Text = "";

            // 保存ファイル名の初期化
            this.DataFileName = null;

            // データセット更新済みフラグの初期化
            this.IsDataUpdated = false;

            // With DataFileName cleared the title falls back to the bare application name.
            this.UpdateApplicationTitle();
            // Search stays disabled until a scan completes or a database load finishes.
            this.textBoxSearch.IsEnabled = false;
            this.ResetStatusTab();
        }

        /// <summary>
        /// バイナリファイルからデータベースを復元
        /// </summary>
        /// <param name="filename">バイナリファイル名</param>
        public async void OpenDatabase(string filename)
        {
            // IsUI records whether the user picked the file in the dialog; only then is a load
            // failure reported, so an open from the command line fails without a message box.
            bool IsUI = false;
            // The dialog opens when no name is given or the given file does not exist.
            if (string.IsNullOrWhiteSpace(filename) || File.Exists(filename) == false)
            {
                var openFileDlg = new Microsoft.Win32.OpenFileDialog();
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.OpenFilePath))
                {
                    // The last opened path seeds both the dialog's folder and its file name.
                    openFileDlg.InitialDirectory = Path.GetDirectoryName(Properties.Settings.Default.OpenFilePath);
                }
                openFileDlg.FileName = Properties.Settings.Default.OpenFilePath;
                openFileDlg.CheckFileExists = true;
                openFileDlg.CheckPathExists = true;
                openFileDlg.Title = Properties.Resources.LoadDatabase;
                openFileDlg.DefaultExt = "fed";
                openFileDlg.Filter = "FolderExplorer Database *.fed|*.fed|All files|*.*";
                openFileDlg.Multiselect = false;
                openFileDlg.RestoreDirectory = false;

                if (openFileDlg.ShowDialog().Value == true)
                {
                    filename = openFileDlg.FileName;
                    Properties.Settings.Default.OpenFilePath = openFileDlg.FileName;
                    Properties.Settings.Default.Save();
                    IsUI = true;
                }
            }
            // A cancelled dialog leaves filename empty and nothing is loaded.
            if (!string.IsNullOrWhiteSpace(filename) && File.Exists(filename))
            {
                using (var db = this.folderDatabase)
                {
                    // 初期化
                    this.RootFolderNode.Clear();
                    this.treeView.ItemsSource = null;

                    // オプションの設定
                    this.folderDatabase.Parameter.SetParameters(this.Options);

                    // Open runs on a pool thread and reports success as a bool; progress reaches
                    // the bar through FolderDatabase_PropertyChanged while it runs.
                    var task = new Task<bool>(() => this.folderDatabase.Open(filename, RootFolderNode));
                    this.progressStatus.Value = 0;
                    this.textBlockProgressLabel.Visibility = Visibility.Visible;
                    this.progressStatus.Visibility = Visibility.Visible;
                    this.textBlockProgressNumber.Visibility = Visibility.Visible;
                    task.Start();
                    await task;
                    if (!task.Result)
                    {
                        if (IsUI)
                        {
                            MessageBox.Show(Properties.Resources.MessageFailedToLoad, Properties.Resources.MessageFailedToLoadTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // DataFileName is kept only on success; it enables Save As and lets Save
                        // write back without a dialog.
                        this.DataFileName = filename;
                    }
                    // The tree is rebound and the seven ID counters taken from the database after
                    // the load, so later numbering continues from the stored values.
                    this.treeView.ItemsSource = this.RootFolderNode;

                    this.FolderIndex = this.folderDatabase.FolderIndex;
                    this.FileIndex = this.folderDatabase.FileIndex;
                    this.ErrorFileIndex = this.folderDatabase.ErrorFileIndex;
                    this.CreationDateIndex = this.folderDatabase.CreationDateIndex;
                    this.LastAccessDateIndex = this.folderDatabase.LastAccessDateIndex;
                    this.LastWriteDateIndex = this.folderDatabase.LastWriteDateIndex;
                    this.FileTypeIndex = this.folderDatabase.FileTypeIndex;
                    this.textBlockProgressLabel.Visibility = Visibility.Hidden;
                    this.progressStatus.Visibility = Visibility.Hidden;
                    this.textBlockProgressNumber.Visibility = Visibility.Hidden;

                    this.textBoxSearch.IsEnabled = true;
                    this.UpdateApplicationTitle();
                }
            }
        }

        /// <summary>
        /// データベースをバイナリファイルに保存
        /// </summary>
        /// <param name="filename">出力ファイル名</param>
        public async void SaveDatabase(string filename)
        {
            // A name that exists on disk is written to directly; otherwise the save dialog asks
            // for one, so SaveDatabase(DataFileName) skips the dialog for a loaded file.
            if (string.IsNullOrWhiteSpace(filename) || File.Exists(filename) == false)
            {
                var saveFileDlg = new Microsoft.Win32.SaveFileDialog();
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.OpenFilePath))
                {
                    saveFileDlg.InitialDirectory = Path.GetDirectoryName(Properties.Settings.Default.OpenFilePath);
                }
                saveFileDlg.FileName = Properties.Settings.Default.OpenFilePath;
                saveFileDlg.CheckFileExists = false;
                saveFileDlg.RestoreDirectory = false;
                saveFileDlg.Title = Properties.Resources.SaveData;
                saveFileDlg.DefaultExt = "fed";
                saveFileDlg.Filter = "FolderExplorer database (*.fed)|*.fed|All|*.*";

                if (saveFileDlg.ShowDialog().Value)
                {
                    // 保存ファイル名の記憶
                    filename = saveFileDlg.FileName;
                    // The chosen name is stored in OpenFilePath, the same setting that seeds the
                    // open dialog.
                    Properties.Settings.Default.OpenFilePath = filename;
                    Properties.Settings.Default.Save();
                }
            }
            // On Cancel filename stays null and nothing is written.
            if (!string.IsNullOrWhiteSpace(filename))
            {
                using (var db = this.folderDatabase)
                {
                    this.progressStatus.Value = 0;
                    this.textBlockProgressLabel.Visibility = Visibility.Visible;
                    this.progressStatus.Visibility = Visibility.Visible;
                    this.textBlockProgressNumber.Visibility = Visibility.Visible;

                    // TotalCount starts as the first root's folder count plus file count and then
                    // grows by seven twentieths: 1000 items give 1000 + 350 = 1350. Only
                    // RootFolderNode[0] is counted, and the Save commands are enabled only when at
                    // least one root exists.
                    this.folderDatabase.TotalCount = (this.RootFolderNode[0].FolderFolderCount + this.RootFolderNode[0].FolderFileCount);
                    this.folderDatabase.TotalCount += ((this.folderDatabase.TotalCount * 7) /20); // ストアド分追加
                    // Save runs on a pool thread; the progress controls are hidden again once it
                    // finishes.
                    var task = new Task(() => this.folderDatabase.Save(filename, this.RootFolderNode));
                    task.Start();
                    await task;
                    this.textBlockProgressLabel.Visibility = Visibility.Hidden;
                    this.progressStatus.Visibility = Visibility.Hidden;
                    this.textBlockProgressNumber.Visibility = Visibility.Hidden;
                }
            }
        }

        #endregion

        #region その他処理(送り側の仕事)
        /// <summary>
        /// 保存Excelファイル名を取得する
        /// </summary>
        /// <returns></returns>
        private string SelectExcelFileToSave(string title)
        {
            // Returns the chosen .xlsx path, or null on Cancel; OverwritePrompt asks before
            // replacing an existing file and AddExtension appends .xlsx when the user types no
            // extension.
            var saveFileDlg = new Microsoft.Win32.SaveFileDialog();
            saveFileDlg.Filter = "Excel file|*.xlsx|All|*.*";
            saveFileDlg.DefaultExt = "xlsx";
            saveFileDlg.Title = title;
            saveFileDlg.AddExtension = true;
            saveFileDlg.CheckFileExists = false;
            saveFileDlg.CheckPathExists = true;
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.FilterIndex = 0;
            saveFileDlg.OverwritePrompt = true;
            if (saveFileDlg.ShowDialog() == true)
            {
                return saveFileDlg.FileName;
            }
            return null;
        }

        /// <summary>
        /// リストコンテキストメニューの生成コールバック関数
        /// </summary>
        /// <param name="iconurl">メニューアイコンURL</param>
        /// <param name="header">メニュー名</param>
        /// <param name="control">メニュー呼び出しもとコントロール</param>
        /// <param name="controltype">メニュー呼び出しもとのコントロールタイプ</param>
        /// <param name="menuid">対応コマンドID</param>
        /// <param name="Gesture">ショートカットキー表記文字列</param>
        /// <returns></returns>
        private MenuItem BuildMenu(string iconurl, string header, Control control, ControlType controltype, int menuid, string Gesture = null)
        {
            // Builds one context menu item whose MenuTag records the owning control, its
            // ControlType and the numeric item ID; all items share Menu_Click, which routes by
            // that tag.
            Image icon = new Image();
            MenuItem item = new MenuItem();

            item.Click += new RoutedEventHandler(this.Menu_Click);
            item.Header = header;
            item.IsCheckable = false;
            if (!string.IsNullOrWhiteSpace(iconurl))
            {
                // Icons come from pack URIs inside the application's resources; a null URL leaves
                // the item without an icon.
                icon.Source = new BitmapImage(new Uri(iconurl));
                item.Icon = icon;
            }
            if (!string.IsNullOrWhiteSpace(Gesture))
            {
                // InputGestureText only displays the shortcut text next to the item; it binds no
                // key.
                item.InputGestureText = Gesture;
            }
            item.Tag = new MenuTag() { Control = control, ControlType = controltype, MenuID = menuid };
            return item;
        }

        /// <summary>
        /// 指定したコントロールにコンテキストメニューをセットする
        /// </summary>
        /// <param name="control">メニューをセットするコントロール</param>
        /// <param name="controltype">メニューをセットするコントロールのタイプ</param>
        private void InitializeListContextMenu(Control control, ControlType controltype)
        {
            // Builds the menu for one control. The Add order here must match the enum values,
            // since items are found by position when the menu opens and when an item is clicked.
            ContextMenu menu = new ContextMenu();

            ContextMenuTag tag = new ContextMenuTag();

            switch (controltype)
            {
                case ControlType.Log:
                case ControlType.ErrorList:
                case ControlType.LastWriteDateList:
                case ControlType.CreateDateList:
                case ControlType.LastAccessDateList:
                case ControlType.FileTypeList:
                    // Five entries in LogMenu order: Select All at 0, Clear Selection at 1, a
                    // separator at 2, Export at 3 and Copy List at 4.
                    menu.Items.Add(this.BuildMenu(null, Properties.Resources.MenuSelectAll, control, controltype, (int)LogMenu.SelectAll));
                    menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/selection_delete.ico", Properties.Resources.MenuClearSelection, control, controltype, (int)LogMenu.ClearSelection));
                    menu.Items.Add(new Separator());
                    menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/save_as.ico", Properties.Resources.MenuExportListToFile, control, controltype, (int)LogMenu.ExportList));
                    menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/copy.ico", Properties.Resources.MenuCopyList, control, controltype, (int)LogMenu.CopyList));
                    break;
                default:
                    if ((controltype == ControlType.SearchResult) ||
                        (controltype == ControlType.FileList) ||
                        (controltype == ControlType.FolderList))
                    {
                        // Sixteen entries in FileListMenu order, with separators at positions 4,
                        // 7, 11 and 14 and Property last at 15.
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/folder_open.ico", Properties.Resources.MenuOpenInExplorer, control, controltype, (int)FileListMenu.OpenInFileExplorer));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/element_copy.ico", Properties.Resources.MenuCopyFullPath, control, controltype, (int)FileListMenu.CopyFullPath));
                        menu.Items.Add(this.BuildMenu(null, Properties.Resources.MenuOpen, control, controltype, (int)FileListMenu.OpenFile));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/pencil.ico", Properties.Resources.MenuEdit, control, controltype, (int)FileListMenu.EditFile));
                        menu.Items.Add(new Separator());
                        menu.Items.Add(this.BuildMenu(null, Properties.Resources.MenuSelectAll, control, controltype, (int)FileListMenu.SelectAll));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/selection_delete.ico", Properties.Resources.MenuClearSelection, control, controltype, (int)FileListMenu.ClearSelection));
                        menu.Items.Add(new Separator());
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/element_copy.ico", Properties.Resources.MenuCopyFile, control, controltype, (int)FileListMenu.CopyFileToClipboard));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/cut.ico", Properties.Resources.MenuCut, control, controltype, (int)FileListMenu.CutFile));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/delete.ico", Properties.Resources.MenuDelete, control, controltype, (int)FileListMenu.DeleteFile));
                        menu.Items.Add(new Separator());
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/save_as.ico", Properties.Resources.MenuExportListToFile, control, controltype, (int)FileListMenu.ExportList));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/copy.ico", Properties.Resources.MenuCopyList, control, controltype, (int)FileListMenu.CopyList));
                        menu.Items.Add(new Separator());
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/list_style_bullets.ico", Properties.Resources.MenuProperty, control, controltype, (int)FileListMenu.Property));
                    }
                    else if (controltype == ControlType.FolderTree)
                    {
                        // Seven entries in FolderTreeMenu order, with separators at positions 1
                        // and 5.
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/refresh.ico", Properties.Resources.MenuUpdate, control, controltype, (int)FolderTreeMenu.UpdateFolder));
                        menu.Items.Add(new Separator());
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/folder_open.ico", Properties.Resources.MenuOpenInExplorer, control, controltype, (int)FolderTreeMenu.OpenInFileExplorer));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/element_copy.ico", Properties.Resources.MenuCopyFullPath, control, controltype, (int)FolderTreeMenu.CopyFullPath));
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/element_copy.ico", Properties.Resources.MenuCopyFile, control, controltype, (int)FolderTreeMenu.CopyFileToClipboard));
                        menu.Items.Add(new Separator());
                        menu.Items.Add(this.BuildMenu(@"pack://application:,,,/Resources/Icons/list_style_bullets.ico", Properties.Resources.MenuProperty, control, controltype, (int)FolderTreeMenu.Property));
                    }

                    break;
            }
            // The menu-level tag lets ContextMenu_ContextMenuOpening find the control and its
            // layout when the menu opens.
            tag.Control = control;
            tag.ControlType = controltype;
            menu.Tag = tag;
            // Escape handling is attached together with the menu, so every control that has a menu
            // also clears its selection on Escape.
            control.KeyDown += new KeyEventHandler(this.Control_KeyDown);
            control.ContextMenu = menu;
            control.ContextMenuOpening += new ContextMenuEventHandler(this.ContextMenu_ContextMenuOpening);
        }
        #endregion
        #region Windowイベント

        #region 内部コントロールイベント

        /// <summary>
        /// ファイルとフォルダを表示してあるところでダブルクリックされたときの処理
        /// </summary>
        /// <param name="sender">イベント生成系</param>
        /// <param name="e">引数</param>
        private void ListAndGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // path stays null unless the double-clicked control holds a usable selection.
            string path = null;

            if (sender is ListBox)
            {
                if ((((ListBox)sender).SelectedItem != null) && (((ListBox)sender).SelectedItem is LogItem))
                {
                    // For search results Message is the bare path written by WriteSearchLog, so it
                    // can be opened as it stands.
                    path = ((LogItem)((ListBox)sender).SelectedItem).Message;
                }
            }
            else if (sender is DataGrid)
            {
                if ((((DataGrid)sender).SelectedItem != null) && (((DataGrid)sender).SelectedItem is Model.FileItemModel))
                {
                    var fileItem = ((Model.FileItemModel)((DataGrid)sender).SelectedItem);
                    // Grid files are located by joining the owning folder's path and the file name
                    // with a backslash.
                    path = fileItem.Folder.FolderFullName + '\\' + fileItem.FileName;
                }
                else if ((((DataGrid)sender).SelectedItem != null) && (((DataGrid)sender).SelectedItem is FolderNode))
                {
                    path = ((FolderNode)((DataGrid)sender).SelectedItem).FolderFullName;
                }
            }
            // File.Exists and Directory.Exists return false for null, so a double-click with no
            // usable selection does nothing and shows no message.
            if (File.Exists(path) || Directory.Exists(path))
            {
                // UseShellExecute opens a file with its associated program and a folder in the
                // shell.
                System.Diagnostics.Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(path))
                {
                    // Only a path that was found but is no longer on disk is reported.
                    MessageBox.Show(Properties.Resources.MessageFileOrFolderNotAccessible, Properties.Resources.MessageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// 検索キー入力時のEnter押下で検索を実行
        /// </summary>
        /// <param name="sender">イベント生成系</param>
        /// <param name="e">引数</param>
        private void textBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter starts a search only when no scan is running, at least one root exists and
                // the text is not blank.
                if (!this.parseFolder.IsRunning() && this.RootFolderNode.Count > 0 && !string.IsNullOrWhiteSpace(textBoxSearch.Text))
                {
                    this.Search(this.textBoxSearch.Text);
                }
            }
        }

        /// <summary>
        /// ESCキーで選択を解除する、ファイルとフォルダリストボックスで呼ばれる
        /// </summary>
        /// <param name="sender">イベント生成系</param>
        /// <param name="e">引数</param>
        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape clears the whole selection of the list or grid; other keys pass through.
            if (e.Key == Key.Escape)
            {
                if (sender is ListBox)
                {
                    ((ListBox)sender)?.SelectedItems?.Clear();
                }
                else if (sender is DataGrid)
                {
                    ((DataGrid)sender)?.SelectedItems?.Clear();
                }
            }
        }

        /// <summary>
        /// コンテキストメニュー生成のタイミングでのコールバック
        /// </summary>
        /// <param name="sender">イベント生成系</param>
        /// <param name="e">引数</param>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // These positions assume the item order built in InitializeListContextMenu and must
            // change along with it. INDEX_SEPARATOR and INDEX_COPY both point at position 4.
            int INDEX_COPY_FULLPATH = 0;
            int INDEX_OPENSHELL = 2;
            int INDEX_EDIT = 3;
            int INDEX_SEPARATOR = 4;
            int INDEX_COPY = 4;
            int INDEX_PROPERTY = 15;

            // The menu comes from the element that raised the event, and its ContextMenuTag gives
            // the control and the layout.
            ContextMenu menu = (e.Source as FrameworkElement).ContextMenu;
            ContextMenuTag tag = ((ContextMenuTag)menu.Tag);
            ListBox listbox = null;
            DataGrid datagrid = null;
            TreeView treeview = null;
            bool IsOneRowSelect = false;
            bool IsMultiSelect = false;
            bool IsExistItems = false;
            // Only one of listbox, datagrid and treeview ends up non-null, matching the control's
            // type.
            if (tag.Control is ListBox)
            {
                listbox = ((ListBox)tag.Control);
            }
            else if (tag.Control is DataGrid)
            {
                datagrid = ((DataGrid)tag.Control);
            }
            else if (tag.Control is TreeView)
            {
                treeview = ((TreeView)tag.Control);
            }

            // Selection is checked in this order: more than one selected row means multi, exactly
            // one means single, and for the tree any selected node counts as single. With nothing
            // selected both flags stay false.
            if ((listbox != null) && ((listbox.SelectedItems?.Count ?? 0) > 1))
            {
                IsMultiSelect = true;
            }
            else if ((listbox != null) && ((listbox.SelectedItems?.Count ?? 0) == 1))
            {
                IsOneRowSelect = true;
            }
            else if ((datagrid != null) && ((datagrid.SelectedItems?.Count ?? 0) > 1))
            {
                IsMultiSelect = true;
            }
            else if ((datagrid != null) && ((datagrid.SelectedItems?.Count ?? 0) == 1))
            {
                IsOneRowSelect = true;
            }
            else if (treeview?.SelectedItem != null)
            {
                IsOneRowSelect = true;
            }
            // IsExistItems records whether the list or grid has any rows at all; for the tree it
            // stays false.
            if ((listbox != null) && ((listbox.Items?.Count ?? 0) > 0))
            {
                IsExistItems = true;
            }
            else if ((datagrid != null) && ((datagrid.Items?.Count ?? 0) > 0))
            {
                IsExistItems = true;
            }
            // Each case enables items by their position in the layout built for that control type.
            switch (tag.ControlType)
            {
                case ControlType.Log:
                case ControlType.ErrorList:
                case ControlType.CreateDateList:
                case ControlType.LastAccessDateList:
                case ControlType.LastWriteDateList:
                case ControlType.FileTypeList:
                    ((MenuItem)menu.Items[(int)LogMenu.SelectAll]).IsEnabled = IsExistItems;
                    ((MenuItem)menu.Items[(int)LogMenu.ClearSelection]).IsEnabled = IsOneRowSelect | IsMultiSelect;
                    ((MenuItem)menu.Items[INDEX_COPY]).IsEnabled = IsOneRowSelect | IsMultiSelect;
                    ((MenuItem)menu.Items[(int)LogMenu.ExportList]).IsEnabled = IsOneRowSelect | IsMultiSelect;
                    break;
                case ControlType.FolderTree:
                    {
                        // フォルダツリー
                        string text;
                        // Full path and Open in Explorer are enabled only when the selected node's
                        // folder exists; Directory.Exists(null) gives false when nothing is
                        // selected.
                        if ((treeview != null) && (treeview.SelectedItem is FolderNode))
                        {
                            text = ((FolderNode)(treeview.SelectedItem)).FolderFullName;
                        }
                        else
                        {
                            text = null;
                        }
                        ((MenuItem)menu.Items[INDEX_COPY_FULLPATH]).IsEnabled = System.IO.Directory.Exists(text);
                        ((MenuItem)menu.Items[INDEX_OPENSHELL]).IsEnabled = System.IO.Directory.Exists(text);
                        ((MenuItem)menu.Items[INDEX_COPY]).IsEnabled = IsOneRowSelect;
                        ((MenuItem)menu.Items[(int)FolderTreeMenu.Property]).IsEnabled = true; // プロパティ
                    }
                    break;
                // Only the file grid's menu is adjusted here; SearchResult and FolderList fall to
                // the default case and keep the enabled states they already had.
                case ControlType.FileList:// ファイル
                    {
                        // With one row the row-specific items follow the selected path, with
                        // several rows they are all disabled, and with none they keep their
                        // previous states.
                        if (IsOneRowSelect)
                        {
                            // 1件選択
                            string text;
                            if ((listbox != null) && (listbox.SelectedItem is LogItem))
                            {
                                text = ((LogItem)listbox.SelectedItem).Message;
                            }
                            else if ((datagrid != null) && (datagrid.SelectedItem is Model.FileItemModel))
                            {
                                // For a grid row the path is the folder path, a backslash and the
                                // file name.
                                text = ((Model.FileItemModel)(datagrid.SelectedItem)).Folder.FolderFullName + @"\" + ((Model.FileItemModel)(datagrid.SelectedItem)).FileName;
                            }
                            else if ((datagrid != null) && (datagrid.SelectedItem is FolderItemModel))
                            {
                                text = ((FolderNode)(datagrid.SelectedItem)).FolderFullName;
                            }
                            else
                            {
                                text = null;
                            }
                            ((MenuItem)menu.Items[INDEX_COPY_FULLPATH]).IsEnabled = System.IO.Directory.Exists(text);
                            ((MenuItem)menu.Items[INDEX_COPY_FULLPATH + 1]).IsEnabled = true;
                            ((MenuItem)menu.Items[INDEX_OPENSHELL]).IsEnabled = System.IO.File.Exists(text);

                            ((MenuItem)menu.Items[INDEX_PROPERTY]).IsEnabled = true;

                            ProcessStartInfo startInfo = new ProcessStartInfo(text);
                            // Edit is enabled when the shell lists an edit verb for the path;
                            // ProcessStartInfo.Verbs looks the verbs up from the file's registered
                            // type.
                            Boolean checkEdit = startInfo.Verbs.Any(verb => verb == "edit");

                            ((MenuItem)menu.Items[INDEX_EDIT]).IsEnabled = checkEdit;
                        }
                        else if (IsMultiSelect)
                        {
                            // 複数選択
                            ((MenuItem)menu.Items[INDEX_COPY_FULLPATH]).IsEnabled = false;
                            ((MenuItem)menu.Items[INDEX_COPY_FULLPATH + 1]).IsEnabled = false;
                            ((MenuItem)menu.Items[INDEX_OPENSHELL]).IsEnabled = false;
                            ((MenuItem)menu.Items[INDEX_EDIT]).IsEnabled = false;
                            ((MenuItem)menu.Items[INDEX_PROPERTY]).IsEnabled = false;
                        }

                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 1]).IsEnabled = IsExistItems;
                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 2]).IsEnabled = IsMultiSelect | IsOneRowSelect;
                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 4]).IsEnabled = IsMultiSelect | IsOneRowSelect;
                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 5]).IsEnabled = IsMultiSelect | IsOneRowSelect;
                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 6]).IsEnabled = IsMultiSelect | IsOneRowSelect;
                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 8]).IsEnabled = IsMultiSelect | IsOneRowSelect;
                        ((MenuItem)menu.Items[INDEX_SEPARATOR + 9]).IsEnabled = IsMultiSelect | IsOneRowSelect;
                    }
                    // The INDEX_SEPARATOR offsets above resolve to positions 5, 6, 8, 9, 10, 12
                    // and 13, that is Select All, Clear Selection, Copy File, Cut, Delete, Export
                    // and Copy List; Select All needs any rows and the rest need a selection.
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// コンテキストメニュークリック時のイベント
        /// </summary>
        /// <param name="sender">イベント生成系</param>
        /// <param name="e">引数</param>
        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = (sender as MenuItem);
            // Only items built by BuildMenu carry a MenuTag; a click on anything else is ignored.
            if (menu.Tag is MenuTag)
            {
                // text holds the single selected path and fileName its last segment;
                // fileNameCollection holds every selected path for the clipboard and delete
                // actions.
                StringCollection fileNameCollection = new StringCollection();
                string text = null;
                string fileName = null;
                bool IsOneRowSelect = false;
                bool IsMultiSelect = false;
                MenuTag tag = (MenuTag)menu.Tag;

                ListBox listbox = null;
                DataGrid datagrid = null;
                TreeView treeview = null;

                if (tag.Control is ListBox)
                {
                    listbox = ((ListBox)tag.Control);
                }
                else if (tag.Control is DataGrid)
                {
                    datagrid = ((DataGrid)tag.Control);
                }
                else if (tag.Control is TreeView)
                {
                    treeview = ((TreeView)tag.Control);
                }

                // The selection flags are computed exactly as in ContextMenu_ContextMenuOpening,
                // so each action is checked against the same state that enabled its item.
                if ((listbox != null) && ((listbox.SelectedItems?.Count ?? 0) > 1))
                {
                    IsMultiSelect = true;
                }
                else if ((listbox != null) && ((listbox.SelectedItems?.Count ?? 0) == 1))
                {
                    IsOneRowSelect = true;
                }
                else if ((datagrid != null) && ((datagrid.SelectedItems?.Count ?? 0) > 1))
                {
                    IsMultiSelect = true;
                }
                else if ((datagrid != null) && ((datagrid.SelectedItems?.Count ?? 0) == 1))
                {
                    IsOneRowSelect = true;
                }
                else if (treeview?.SelectedItem != null)
                {
                    IsOneRowSelect = true;
                }

                if ((listbox != null) && (listbox.SelectedItem is LogItem))
                {
                    text = ((LogItem)listbox.SelectedItem).Message;
                    fileName = null;
                }
                else if ((datagrid != null) && (datagrid.SelectedItem is Model.FileItemModel))
                {
                    // A file with an owning folder gives folder path plus name; one without a
                    // folder is taken to hold a full path in FileName and is used only if that
                    // file exists.
                    if (((Model.FileItemModel)datagrid.SelectedItem).Folder != null)
                    {
                        text = ((Model.FileItemModel)datagrid.SelectedItem).Folder.FolderFullName + @"\" + ((Model.FileItemModel)datagrid.SelectedItem).FileName;
                        fileName = ((Model.FileItemModel)datagrid.SelectedItem).FileName;
                    }
                    else if (File.Exists(((Model.FileItemModel)datagrid.SelectedItem).FileName))
                    {
                        text = ((Model.FileItemModel)datagrid.SelectedItem).FileName;
                        fileName = Path.GetFileName(text);
                    }
                }
                else if ((datagrid != null) && (datagrid.SelectedItem is FolderItemModel))
                {
                    text = ((FolderNode)datagrid.SelectedItem).FolderFullName;
                    fileName = ((FolderNode)datagrid.SelectedItem).FolderName;
                }
                else if ((treeview != null) && (treeview.SelectedItem is FolderNode))
                {
                    text = ((FolderNode)treeview.SelectedItem).FolderFullName;
                    fileName = ((FolderNode)treeview.SelectedItem).FolderName;
                }
                else
                {
                    text = null;
                    fileName = null;
                }

                // Only the first selected item's type is tested; all selected rows are then cast
                // to that type in the loop.
                if ((listbox != null) && ((listbox.SelectedItems?.Count ?? 0) > 0) && (listbox.SelectedItems[0] is LogItem))
                {
                    foreach (LogItem x in listbox.SelectedItems)
                    {
                        fileNameCollection.Add(x.Message);
                    }
                }
                else if ((datagrid != null) && ((datagrid.SelectedItems?.Count ?? 0) > 0) && (datagrid.SelectedItems[0] is Model.FileItemModel))
                {
                    foreach (Model.FileItemModel x in datagrid.SelectedItems)
                    {
                        // Rows without a folder contribute FileName as it stands.
                        if (x.Folder == null)
                        {
                            fileNameCollection.Add(x.FileName);
                        }
                        else
                        {
                            fileNameCollection.Add(x.Folder.FolderFullName + @"\" +  x.FileName);
                        }
                    }
                }
                else if ((datagrid != null) && (datagrid.SelectedItem is FolderItemModel))
                {
                    foreach (FolderNode x in datagrid.SelectedItems)
                    {
                        fileNameCollection.Add(x.FolderFullName);
                    }
                }
                else if ((treeview != null) && (treeview.SelectedItem is FolderNode))
                {
                    fileNameCollection.Add(((FolderNode)treeview.SelectedItem).FolderFullName);
                }

                // Dispatch goes by layout first, then by MenuID compared against the enum of that
                // layout.
                switch (tag.ControlType)
                {

                    case ControlType.Log:
                        switch (tag.MenuID)
                        {
                            case (int)LogMenu.SelectAll:
                                ((ListBox)tag.Control)?.SelectAll();
                                break;
                            case (int)LogMenu.ClearSelection:
                                ((ListBox)tag.Control)?.SelectedItems?.Clear();
                                break;
                            case (int)LogMenu.ExportList:
                                {
                                    // Export asks for an .xlsx name; a cancelled dialog returns
                                    // null and nothing is written.
                                    var filename = SelectExcelFileToSave(Properties.Resources.SaveData);
                                    if (!string.IsNullOrWhiteSpace(filename))
                                    {
                                        ((ListBox)tag.Control)?.ExportToExcelFile(filename, Properties.Resources.SheetLog);
                                    }
                                }
                                break;
                            case (int)LogMenu.CopyList:
                                ((ListBox)tag.Control)?.CopyToClipboard();
                                break;
                        }
                        break;

                    case ControlType.ErrorList:
                    case ControlType.LastAccessDateList:
                    case ControlType.LastWriteDateList:
                    case ControlType.CreateDateList:
                    case ControlType.FileTypeList:
                        switch (tag.MenuID)
                        {
                            case (int)LogMenu.SelectAll:
                                ((DataGrid)tag.Control)?.SelectAll();
                                break;
                            case (int)LogMenu.ClearSelection:
                                ((DataGrid)tag.Control)?.SelectedItems?.Clear();
                                break;
                            case (int)LogMenu.ExportList:
                                {
                                    // Grids export with true as the third argument and the log
                                    // list without it; both use the SheetLog sheet name.
                                    var filename = SelectExcelFileToSave(Properties.Resources.SaveData);
                                    if (!string.IsNullOrWhiteSpace(filename))
                                    {
                                        ((DataGrid)tag.Control)?.ExportToExcelFile(filename, Properties.Resources.SheetLog, true);
                                    }
                                }
                                break;
                            case (int)LogMenu.CopyList:
                                ((DataGrid)tag.Control)?.CopyToClipboard(true);
                                break;
                        }
                        break;

                    default:// ファイルとフォルダ
                        if (tag.ControlType == ControlType.FolderTree)
                        {
                            // フォルダツリー
                            switch (tag.MenuID)
                            {
                                case (int)FolderTreeMenu.UpdateFolder:
                                    // Update runs only when the selected folder exists;
                                    // UpdateFolder(null) then takes the tree's selection again.
                                    if (IsOneRowSelect && System.IO.Directory.Exists(text))
                                    {
                                        UpdateFolder(null);
                                    }
                                    break;
                                case (int)FolderTreeMenu.OpenInFileExplorer:
                                    if (IsOneRowSelect && System.IO.Directory.Exists(text))
                                    {
                                        Process.Start(new ProcessStartInfo(text) { UseShellExecute = true });
                                    }
                                    break;
                                case (int)FolderTreeMenu.CopyFullPath:
                                    if (IsOneRowSelect)
                                    {
                                        // Two clipboard formats: plain text with the path, and an
                                        // HTML fragment built from PathUrl in which the file: path
                                        // becomes both the source URL and the link target and
                                        // fileName the link text.
                                        var dataObject = new DataObject();
                                        dataObject.SetData(DataFormats.Text, text);
                                        dataObject.SetData(DataFormats.Html, string.Format(PathUrl, "file:" + text, fileName));
                                        Clipboard.SetDataObject(dataObject);
                                    }
                                    break;
                                case (int)FolderTreeMenu.CopyFileToClipboard:
                                    if (IsOneRowSelect)
                                    {
                                        // SetFileDropList puts the selected folder on the
                                        // clipboard as a file list, so a paste in the shell copies
                                        // it.
                                        Clipboard.SetFileDropList(fileNameCollection);
                                    }
                                    break;
                                case (int)FolderTreeMenu.Property:
                                    if (IsOneRowSelect)
                                    {
                                        FileAndFolderPropertyDialog((TreeView)tag.Control);
                                    }
                                    break;
                            }
                        }
                        else if ((tag.ControlType == ControlType.FileList) || (tag.ControlType == ControlType.SearchResult) || (tag.ControlType == ControlType.FolderList))
                        {
                            switch (tag.MenuID)
                            {
                                // Open in Explorer needs a single row whose path is an existing
                                // folder, such as a folder hit in the search results.
                                case (int)FileListMenu.OpenInFileExplorer:
                                    if (IsOneRowSelect && System.IO.Directory.Exists(text))
                                    {
                                        Process.Start(new ProcessStartInfo(text) { UseShellExecute = true });
                                    }
                                    break;
                                case (int)FileListMenu.CopyFullPath:
                                    if (IsOneRowSelect)
                                    {
                                        var dataObject = new DataObject();
                                        dataObject.SetData(DataFormats.Text, text);
                                        dataObject.SetData(DataFormats.Html, string.Format(PathUrl, "file:" + text, fileName));
                                        Clipboard.SetDataObject(dataObject);
                                    }
                                    break;
                                case (int)FileListMenu.OpenFile:
                                    if (IsOneRowSelect && System.IO.File.Exists(text))
                                    {
                                        Process.Start(new ProcessStartInfo(text) { UseShellExecute = true });
                                    }
                                    break;
                                case (int)FileListMenu.EditFile:
                                    if (IsOneRowSelect && System.IO.File.Exists(text))
                                    {
                                        // The edit verb asks the shell to open the file in its
                                        // registered editor rather than with its default program.
                                        ProcessStartInfo psi = new ProcessStartInfo(text) { UseShellExecute = true };
                                        psi.Verb = "edit";
                                        Process.Start(psi);
                                    }
                                    break;
                                case (int)FileListMenu.SelectAll:
                                    // Both controls are checked because the same layout serves the
                                    // search ListBox and the file and folder DataGrids; only one
                                    // of them is non-null.
                                    if (listbox != null)
                                    {
                                        listbox.SelectAll();
                                    }
                                    if (datagrid != null)
                                    {
                                        datagrid.SelectAll();
                                    }
                                    break;
                                case (int)FileListMenu.ClearSelection:
                                    if (listbox != null)
                                    {
                                        listbox.SelectedItems.Clear();
                                    }
                                    if (datagrid != null)
                                    {
                                        datagrid.SelectedItems.Clear();
                                    }
                                    break;
                                case (int)FileListMenu.CopyFileToClipboard:
                                    if (IsOneRowSelect || IsMultiSelect)
                                    {
                                        Clipboard.SetFileDropList(fileNameCollection);
                                    }
                                    break;
                                case (int)FileListMenu.CutFile:
                                    if (IsOneRowSelect || IsMultiSelect)
                                    {
                                        // Cut stores the file list and this four-byte value, under
                                        // the Preferred DropEffect format, in one DataObject;
                                        // Clipboard.Clear empties the clipboard first and the true
                                        // argument keeps the data there after the application
                                        // exits.
                                        byte[] moveEffect = new byte[] { 2, 0, 0, 0 };
                                        MemoryStream memoryStream = new MemoryStream();
                                        memoryStream.Write(moveEffect, 0, moveEffect.Length);
                                        DataObject data = new DataObject();
                                        data.SetFileDropList(fileNameCollection);
                                        data.SetData("Preferred DropEffect", memoryStream);
                                        Clipboard.Clear();
                                        Clipboard.SetDataObject(data, true);
                                    }
                                    break;
                                case (int)FileListMenu.DeleteFile:
                                    if (IsOneRowSelect || IsMultiSelect)
                                    {
                                        try
                                        {
                                            // Files are deleted in a first pass and folders in a
                                            // second, so a folder emptied of its selected files by
                                            // the first pass can be removed by the second.
                                            foreach(var x in fileNameCollection)
                                            {
                                                if (File.Exists(x))
                                                {
                                                    File.Delete(x);
                                                }
                                            }
                                            foreach (var x in fileNameCollection)
                                            {
                                                if (System.IO.Directory.Exists(x))
                                                {
                                                    // Directory.Delete without the recursive flag
                                                    // removes only empty folders and throws
                                                    // IOException for one that still has contents,
                                                    // which is reported below.
                                                    System.IO.Directory.Delete(x);
                                                }
                                            }
                                        }
                                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                                        {
                                            // The first IO or access error ends both loops and is
                                            // shown; entries already deleted stay deleted and the
                                            // remaining ones are left in place.
                                            MessageBox.Show(ex.Message, Properties.Resources.MessageErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                    }
                                    break;
                                case (int)FileListMenu.ExportList:
                                    {
                                        var filename = SelectExcelFileToSave(Properties.Resources.SaveData);
                                        if (!string.IsNullOrWhiteSpace(filename))
                                        {
                                            // Only one of listbox and datagrid is non-null, so
                                            // exactly one export runs, under the
                                            // SheetFolderExplorer sheet name.
                                            if (listbox != null)
                                            {
                                                listbox.ExportToExcelFile(filename, Properties.Resources.SheetFolderExplorer);
                                            }
                                            if (datagrid != null)
                                            {
                                                datagrid.ExportToExcelFile(filename, Properties.Resources.SheetFolderExplorer, true);
                                            }
                                        }
                                    }
                                    break;
                                case (int)FileListMenu.CopyList:
                                    if (listbox != null)
                                    {
                                        listbox.CopyToClipboard();
                                    }
                                    if (datagrid != null)
                                    {
                                        datagrid.CopyToClipboard(true);
                                    }
                                    break;
                                case (int)FileListMenu.Property:
                                    if (IsOneRowSelect)
                                    {
                                        FileAndFolderPropertyDialog(datagrid);
                                    }
                                    break;
                            }
                        }
                        break;

                }
            }
        }
        #endregion

        #region ステータスタイムTICK
        /// <summary>
        /// ステータスバーにフォルダ数、ファイル数、合計サイズを表示する
        /// </summary>
        private void UpdateStatusBarLabel()
        {
            // Sums folder count, file count and size across every root, so the status bar covers
            // all scanned trees together.
            long folderCount = 0;
            long fileCount = 0;
            long totalSize = 0;
            foreach (var x in this.RootFolderNode)
            {
                folderCount += x.FolderFolderCount;
                fileCount += x.FolderFileCount;
                totalSize += x.FolderSize;
            }
            // The #,0 format adds group separators, so 1234567 files show as 1,234,567 under a
            // culture that groups with commas.
            this.statusLabelStatus.Text = string.Format("{0} : {1:#,0} / {2} : {3:#,0} / {4} : {5:#,0}", Properties.Resources.statusFolderCount, folderCount, Properties.Resources.TotalFileCount, fileCount, Properties.Resources.statusTotalFileSize, totalSize);
        }

        /// <summary>
        /// 全体解析用のタイマーティックコールバック
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            // The timer calls this every 200 ms while a scan runs, and ParseFolder_CompletedEvent
            // calls it once more when the scan ends.
            this.UpdateStatusBarLabel();
        }
        #endregion

        #region コマンド

        /// <summary>
        /// コマンドが実行可能かどうか
        /// メニュー起因で呼ばれる
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // データベースの読み書き中は判定しない
            if (this.folderDatabase != null)
            {
                // While the database loads or saves the handler returns without setting
                // CanExecute, which stays false, so every command bound to this handler is
                // disabled.
                if (this.folderDatabase.IsLoading || this.folderDatabase.IsSaving)
                {
                    return;
                }
            }
            // パラメータが指定されてなければ無視
            var param = e.Parameter as string;

            // The command parameter string selects the case; an unknown or missing parameter
            // leaves CanExecute false.
            switch (param)
            {
                case "Parse":
                    if (!this.parseFolder.IsRunning())
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "Update":
                    // Update needs a selected tree node as well as an idle engine.
                    if (!this.parseFolder.IsRunning() && (this.treeView.SelectedItem != null))
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "ClearData":
                    // Clearing needs at least one root and no running scan.
                    if (!this.parseFolder.IsRunning() && this.RootFolderNode.Count > 0)
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "Cancel":
                    if (this.parseFolder.IsRunning())
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "Search":
                    // Search also needs non-blank text and at least one of the folder and file
                    // checkboxes ticked.
                    if (!this.parseFolder.IsRunning() && this.RootFolderNode.Count > 0 && !string.IsNullOrWhiteSpace(textBoxSearch.Text) && (this.checkBoxSearchFolder.IsChecked.Value || checkBoxSearchFile.IsChecked.Value))
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "OpenDatabase":
                    if (!this.parseFolder.IsRunning())
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "SaveDatabase":
                    // Save is allowed for scan results not yet saved, marked by IsDataUpdated, or
                    // for data that already has a file name.
                    if ((this.RootFolderNode.Count > 0) && !this.parseFolder.IsRunning() && (this.IsDataUpdated || !string.IsNullOrWhiteSpace(this.DataFileName)))
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "SaveDabaseAs":
                    // Save As is offered only when DataFileName is set, which in the code shown
                    // happens after a successful database load.
                    if (this.RootFolderNode.Count > 0 && !this.parseFolder.IsRunning() && !string.IsNullOrWhiteSpace(this.DataFileName))
                    {
                        e.CanExecute = true;
                    }
                    break;
                case "Options":
                    // オプションは実行中でなければ、読み込んだツリーがなくても出す
                    if (!this.parseFolder.IsRunning())
                    {
                        e.CanExecute = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 実行可能コマンドを実際に実行する場合に呼ぶ
        /// メニュー起因で呼ばれる
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // パラメータが指定されてなければ無視
            var param = e.Parameter as string;

            // Each parameter calls one method; UpdateFolder, OpenDatabase, SaveDatabase and Search
            // are started without waiting, so this handler returns at once.
            switch (param)
            {
                case "Parse":
                    SelectFolder(null);
                    break;
                case "Update":
                    this.UpdateFolder(null);
                    break;
                case "Cancel":
                    {
                        this.parseFolder.Cancel();
                        break;
                    }
                case "ClearData":
                    {
                        this.ClearAll();
                        break;
                    }
                case "OpenDatabase":
                    {
                        this.OpenDatabase(null);
                        break;
                    }
                case "SaveDatabase":
                    {
                        // Save passes the current file name, which SaveDatabase writes to without
                        // a dialog when the file exists; Save As passes null to force the dialog.
                        this.SaveDatabase(this.DataFileName);
                        break;
                    }
                case "SaveDabaseAs":
                    {
                        this.SaveDatabase(null);
                        break;
                    }
                case "Options":
                    this.OptionsDialog();
                    break;
                case "Search":
                    this.Search(textBoxSearch.Text);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region フォルダツリー解析イベント
        /// <summary>
        /// フォルダツリー解析完了イベント
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void ParseFolder_CompletedEvent(object sender, FolderEventArgs e)
        {
            // The status timer stops here; the final totals are drawn once more below.
            this.statusTimer.Stop();
            WriteLog(Properties.Resources.LogCleanup);

            // IDの連番を作っておく
            ResetIndex();
            // IDs are renumbered after every scan: counters restart at 1, the first root gets 0,
            // and NumberingIDs carries the ref counters on through each root so numbers do not
            // repeat across roots. Indexing [0] needs at least one root.
            this.RootFolderNode[0].ID = 0;
            foreach (var x in this.RootFolderNode)
            {
                FolderNode.NumberingIDs(x, ref FolderIndex, ref FileIndex, ref ErrorFileIndex, ref CreationDateIndex, ref LastAccessDateIndex, ref LastWriteDateIndex, ref FileTypeIndex);
            }

            WriteLog(Properties.Resources.LogParseCompleted);
            // Windowの非表示の場合などがあるので、Focusをスケジュールしておく
            this.Dispatcher.Invoke(
                () =>
                {
                    // Focus, rebinding and enabling search run on the UI thread through
                    // Dispatcher.Invoke.
                    this.Focus();
                    this.StatusTimer_Tick(null, null);
                    this.toolbar.Focus();

                    // ツリーを上書いた
                    this.treeView.ItemsSource = this.RootFolderNode;

                    // 各操作を行えるようにする
                    this.textBoxSearch.IsEnabled = true;

                    // データセット更新済みフラグを成立させておく
                    this.IsDataUpdated = true;

                    // ステータスバーの状態を更新する
                    this.UpdateStatusBarLabel();
                }
            );

            // コマンドラインの /D 指定: 解析結果をダイアログなしで保存する
            // The path is taken once, so only the scan that the command line started saves to it.
            if (!string.IsNullOrWhiteSpace(this.Parameter?.SaveDataPath))
            {
                // The save runs directly in this handler, on the thread that raised the event,
                // with no dialog.
                var filename = this.Parameter.SaveDataPath;
                this.Parameter.SaveDataPath = null;
                using (var db = this.folderDatabase)
                {
                    this.folderDatabase.Save(filename, this.RootFolderNode);
                }
            }
        }
        /// <summary>
        /// フォルダツリー解析開始イベント
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void ParseFolder_StartedEvent(object sender, FolderEventArgs e)
        {
            // 開始処理
            this.Dispatcher.Invoke(
                () =>
                {
                    // Focus moves from the window to the toolbar when a scan starts.
                    this.Focus();
                    this.toolbar.Focus();

                }
            );
        }

        /// <summary>
        /// 状態が変化したときに解析スレッドから呼ばれるコールバック
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void OnStatusChanged(object sender, FolderEventArgs e)
        {
            // Engine status messages go to the log; WriteLog invokes on the dispatcher again,
            // which runs at once because this code already runs on the UI thread.
            this.Dispatcher.Invoke(
                () =>
                {
                    // メッセージ
                    WriteLog(e.Message);
                }
            );
        }

        #endregion

        #region データベースイベント

        /// <summary>
        /// データベース操作開始時のコールバック
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void FolderDatabase_StartedEvent(object sender, FolderEventArgs e)
        {
            // 開始処理
            this.Dispatcher.Invoke(
                () =>
                {
                    // Focus moves to the toolbar when a database load or save starts.
                    this.Focus();
                    this.toolbar.Focus();
                }
            );
        }

        /// <summary>
        ///  データベース操作終了時のコールバック
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void FolderDatabase_CompletedEvent(object sender, FolderEventArgs e)
        {
            // After a database load or save the status bar totals are recomputed from
            // RootFolderNode.
            this.Dispatcher.Invoke(
                    () =>
                    {
                        this.Focus();
                        this.UpdateStatusBarLabel();
                        this.toolbar.Focus();
                    }
                );
        }

        /// <summary>
        /// データベース操作時のパーセンテージ通知のコールバック
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void FolderDatabase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Progress is read on the UI thread; values below 0 or above 100 show as 0, so 150
            // displays as 0.0% while 42.26 displays as 42.3%.
            double rate = 0;

            this.Dispatcher.Invoke(
                () =>
                {
                    // パーセント演算
                    rate = ((FolderDatabase)sender).Progress;
                    if ((rate < 0) || (rate > 100))
                    {
                        rate = 0;
                    }
                    this.textBlockProgressNumber.Text = string.Format("{0:F1}%", rate);
                    // The bar gets the same value as the text, so the bar's range is taken to be 0
                    // to 100.
                    this.progressStatus.Value = rate;
                }
            );
        }
        #endregion

        /// <summary>
        /// メインウインドウロードイベント
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // データグリッド初期化
            this.dataGridFiles.SetColumns(typeof(Model.FileItemModel));
            // Each grid gets columns generated from its model type, then widths restored from the
            // file saved at the last close.
            this.dataGridFiles.ImportColumnsWidth(columnsFile);
            this.dataGridFolders.SetColumns(typeof(FolderNode));
            this.dataGridFolders.ImportColumnsWidth(columnsFolder);
            this.dataGridErrorFiles.SetColumns(typeof(Model.FileItemModel));
            this.dataGridErrorFiles.ImportColumnsWidth(columnsErrorFile);
            this.dataGridFileTypes.SetColumns(typeof(Model.FileListByTypeModel));
            this.dataGridFileTypes.ImportColumnsWidth(columnsFileTypes);
            this.dataGridCreation.SetColumns(typeof(Model.FileListByCreationDateModel));
            this.dataGridCreation.ImportColumnsWidth(columnsCreation);
            this.dataGridLastAccess.SetColumns(typeof(Model.FileListByLastAccessDateModel));
            this.dataGridLastAccess.ImportColumnsWidth(columnsLastAccess);
            this.dataGridLastWrite.SetColumns(typeof(Model.FileListByLastWriteDateModel));
            this.dataGridLastWrite.ImportColumnsWidth(columnsLastWrite);

            // リストビューコントロールのソート
            this.collectionViewFiles = CollectionViewSource.GetDefaultView(this.dataGridFiles.ItemsSource);

            // ソートとフィルター
            if (this.collectionViewFiles != null)
            {
                // When the file grid's default view exists and can sort, it is ordered by Date,
                // newest first; the view is null while the grid has no ItemsSource.
                if (this.collectionViewFiles.CanSort == true)
                {

                    this.collectionViewFiles.SortDescriptions.Clear();
                    this.collectionViewFiles.SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Descending));
                }
                // The Filter callback is attached only when the view supports filtering.
                if (this.collectionViewFiles.CanFilter == true)
                {
                    // フィルター指定
                    this.collectionViewFiles.Filter += Filter;
                }
            }

            // UI位置パラメータ
            this.gridView.ColumnDefinitions[0].Width = new GridLength(Properties.Settings.Default.SeperatorPos);
            // The splitter column width comes from settings and the window placement from
            // windowFile.
            this.LoadPosition(this.windowFile);

            // ツール有効期限チェック
            if (DateTime.Compare(DateTime.Today, new DateTime(2022, 5, 1, 0, 0, 0)) > 0)
            {
                // Past the fixed cutoff in the check above, a warning is shown and the window
                // closes; returning skips the command-line handling below.
                MessageBox.Show(Properties.Resources.MessageExpired, Properties.Resources.MessageExpiredTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                Close();
                return;
            }

            // コマンドラインパラメータによるツール起動制御
            if (Parameter != null)
            {
                // An existing search path takes precedence over a data file; only one of them is
                // acted on.
                if (!string.IsNullOrWhiteSpace(Parameter.SearchPath) && Directory.Exists(Parameter.SearchPath))
                {
                    SelectFolder(Parameter.SearchPath);
                }
                else if (!string.IsNullOrWhiteSpace(Parameter.OpenDataPath) && File.Exists(Parameter.OpenDataPath))
                {
                    OpenDatabase(Parameter.OpenDataPath);
                }
                // Without IsKeepActive the window closes right after starting the work;
                // Window_Closing refuses that close while a scan or a load is running.
                if (!Parameter.IsKeepActive)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// メインウインドウクローズイベント
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // 解析中かどうかのチェック
            if (this.parseFolder.IsRunning() || this.folderDatabase.IsLoading)
            {
                // Closing is refused while a scan runs or the database is loading.
                MessageBox.Show(Properties.Resources.IsRunning, Properties.Resources.IsRunningTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Cancel = true;
            }
            else
            {
                // Otherwise the window placement, splitter width, all column widths and the search
                // checkbox states are stored for the next start, and Settings.Save writes the
                // settings values together.
                this.SavePosition(windowFile);
                Properties.Settings.Default.SeperatorPos = this.gridView.ColumnDefinitions[0].Width.Value;
                this.dataGridFiles.ExportColumnsWidth(columnsFile);
                this.dataGridFolders.ExportColumnsWidth(columnsFolder);
                this.dataGridErrorFiles.ExportColumnsWidth(columnsErrorFile);
                this.dataGridFileTypes.ExportColumnsWidth(columnsFileTypes);
                this.dataGridCreation.ExportColumnsWidth(columnsCreation);
                this.dataGridLastAccess.ExportColumnsWidth(columnsLastAccess);
                this.dataGridLastWrite.ExportColumnsWidth(columnsLastWrite);
                Properties.Settings.Default.SearchFolder = this.checkBoxSearchFolder.IsChecked.Value;
                Properties.Settings.Default.SearchFile = this.checkBoxSearchFile.IsChecked.Value;
                Properties.Settings.Default.SearchRegex = this.checkBoxSearchRegex.IsChecked.Value;

                Properties.Settings.Default.Save();

            }
        }

        /// <summary>
        /// ファイル一覧のリストボックス選択時のコールバック(未使用)
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void dataGridFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// フォルダ一覧のリストボックス選択時のコールバック(未使用)
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void dataGridFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// エラーファイル一覧のリストボックス選択時のコールバック(未使用)
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void dataGridErrorFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// フォルダツリー上の選択フォルダー変更時のコールバック
        /// ファイルとフォルダ、エラーファイル、作成日、最終アクセス日、最終書き込み日、ファイルタイプ別グリッドの表示内容を選択フォルダに合わせて切り替える
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The selected node's collections feed all seven grids; while a scan runs the grids
            // are left as they are.
            var item = (FolderNode)this.treeView.SelectedItem;
            if (item == null) return;

            if (!this.parseFolder.IsRunning())
            {
                this.dataGridFiles.ItemsSource = item.Files;
                this.dataGridErrorFiles.ItemsSource = item.ErrorFiles;
                // Children is copied with ToList, so the folder grid holds a snapshot that does
                // not follow later changes to the node's children.
                this.dataGridFolders.ItemsSource = item.Children.ToList();
                // The date and type grids bind to the Values of the node's grouping collections.
                this.dataGridCreation.ItemsSource = item.FilesByCreation.Values;
                this.dataGridLastAccess.ItemsSource = item.FilesByLastAccess.Values;
                this.dataGridLastWrite.ItemsSource = item.FilesByLastWrite.Values;
                this.dataGridFileTypes.ItemsSource = item.FileTypeList.Values;

                // GetTreeViewItem finds the container for the node; it can be null when no
                // container has been generated, hence the null-conditional Focus.
                TreeViewItem tviSelectedItem = treeView.GetTreeViewItem(item);
                tviSelectedItem?.Focus();

            }
        }

        /// <summary>
        /// ファイルタイプ別一覧のリストボックス選択時のコールバック(未使用)
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void dataGridFileTypes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// ステータスタブの検索結果リスト内の検索結果クリック時のコールバック
        /// 該当するフォルダをフォルダツリー上で展開して選択する
        /// </summary>
        /// <param name="sender">イベント生成元</param>
        /// <param name="e">引数</param>
        private void listBoxSearchResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox)
            {
                var item = (ListBox)sender;
                // Entries without a folder, such as plain log lines, are ignored.
                if (item.SelectedItem == null) return;

                if (((ListBox)sender).SelectedItem is LogItem)
                {
                    LogItem foundLogItem = (LogItem)item.SelectedItem;
                    if (foundLogItem.Folder != null)
                    {
                        FolderNode tNode = foundLogItem.Folder;
                        // Walks up from the found folder and expands every ancestor up to and
                        // including the root, so the node becomes visible; the node itself is
                        // selected but not expanded. For a node three levels below a root, its
                        // parent, grandparent and the root are expanded.
                        while (tNode.Parent != null)
                        {
                            tNode = tNode.Parent;
                            tNode.IsExpanded = true;
                        }
                        foundLogItem.Folder.IsSelected = true;
                        // UpdateLayout makes the tree generate the newly expanded containers right
                        // away, and focus returns to the result list so keyboard navigation
                        // continues there.
                        this.treeView.UpdateLayout();
                        ((ListBox)sender).Focus();
                    }
                }
            }
        }

        #endregion

    }
}
