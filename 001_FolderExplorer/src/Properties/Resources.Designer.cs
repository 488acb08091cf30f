namespace FolderExplorer.Properties {
    /// <summary>
    ///   厳密に型指定されたリソース クラスなどを検索するためのキー付きリソース。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスによって使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FolderExplorer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   &quot;アプリケーション&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Application {
            get {
                return ResourceManager.GetString("Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;検索&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string ButtonSearch {
            get {
                return ResourceManager.GetString("ButtonSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;キャンセル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;クリア&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;閉じる&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;作成日時&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string CreationTime {
            get {
                return ResourceManager.GetString("CreationTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データベース操作&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string DatabaseOperation {
            get {
                return ResourceManager.GetString("DatabaseOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;削除&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エラーファイル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrorFiles {
            get {
                return ResourceManager.GetString("ErrorFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エクスプローラー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Explorer {
            get {
                return ResourceManager.GetString("Explorer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エクスプローラー操作&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string ExplorerOperation {
            get {
                return ResourceManager.GetString("ExplorerOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エクスポート...&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エクスポートデータ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string ExportData {
            get {
                return ResourceManager.GetString("ExportData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エクスポートマップ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string ExportMap {
            get {
                return ResourceManager.GetString("ExportMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;拡張子&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Extension {
            get {
                return ResourceManager.GetString("Extension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル数&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string FileCount {
            get {
                return ResourceManager.GetString("FileCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルサイズ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string FileSize {
            get {
                return ResourceManager.GetString("FileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルタイプ一覧&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string FileTypeList {
            get {
                return ResourceManager.GetString("FileTypeList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;現在別の処理を実行中のため、処理を開始できません。
        ///
        ///終了してからやり直して下さい。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string IsRunning {
            get {
                return ResourceManager.GetString("IsRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;処理中のため終了できません&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string IsRunningTitle {
            get {
                return ResourceManager.GetString("IsRunningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;最終アクセス日時&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LastAccessTime {
            get {
                return ResourceManager.GetString("LastAccessTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;最終更新日時&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LastWriteTime {
            get {
                return ResourceManager.GetString("LastWriteTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データベース読み込み...&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LoadDatabase {
            get {
                return ResourceManager.GetString("LoadDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ログ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Log {
            get {
                return ResourceManager.GetString("Log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;後処理&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogCleanup {
            get {
                return ResourceManager.GetString("LogCleanup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;全データの内部リストを作成しました。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogCompleteLoadingData {
            get {
                return ResourceManager.GetString("LogCompleteLoadingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;保存完了&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogCompleteToSave {
            get {
                return ResourceManager.GetString("LogCompleteToSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データファイルのバージョンが一致しません。{0} != {1}&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogDataFileVersionDoesNotMatch {
            get {
                return ResourceManager.GetString("LogDataFileVersionDoesNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;見つけたアイテム数：&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogItemsFound {
            get {
                return ResourceManager.GetString("LogItemsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;作成日付順のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadCreationData {
            get {
                return ResourceManager.GetString("LogLoadCreationData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エラー情報のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadErrorFileData {
            get {
                return ResourceManager.GetString("LogLoadErrorFileData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル情報のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadFiles {
            get {
                return ResourceManager.GetString("LogLoadFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルタイプ情報のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadFileTypeData {
            get {
                return ResourceManager.GetString("LogLoadFileTypeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダー情報のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadFolders {
            get {
                return ResourceManager.GetString("LogLoadFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;最終アクセス日付順のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadLastAccessData {
            get {
                return ResourceManager.GetString("LogLoadLastAccessData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;書き込み日付順のリスト作成&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogLoadLastWriteData {
            get {
                return ResourceManager.GetString("LogLoadLastWriteData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダーの解析が完了しました。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogParseCompleted {
            get {
                return ResourceManager.GetString("LogParseCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル保存&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogSaveToFile {
            get {
                return ResourceManager.GetString("LogSaveToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;検索処理が完了しました。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogSearchCompleted {
            get {
                return ResourceManager.GetString("LogSearchCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Database読み込み開始&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogStartLoading {
            get {
                return ResourceManager.GetString("LogStartLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;パース開始&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogStartParse {
            get {
                return ResourceManager.GetString("LogStartParse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Datafileのパースを開始します。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogStartParseDatafile {
            get {
                return ResourceManager.GetString("LogStartParseDatafile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;検索開始&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string LogStartSearch {
            get {
                return ResourceManager.GetString("LogStartSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;選択解除&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuClearSelection {
            get {
                return ResourceManager.GetString("MenuClearSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;コピー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopy {
            get {
                return ResourceManager.GetString("MenuCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルコピー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopyFile {
            get {
                return ResourceManager.GetString("MenuCopyFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フルパス&amp;ファイル名をコピー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopyFileFolder {
            get {
                return ResourceManager.GetString("MenuCopyFileFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダーコピー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopyFolder {
            get {
                return ResourceManager.GetString("MenuCopyFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フルパスコピー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopyFullPath {
            get {
                return ResourceManager.GetString("MenuCopyFullPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;一覧リストをコピー...&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopyList {
            get {
                return ResourceManager.GetString("MenuCopyList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;切り取り&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCut {
            get {
                return ResourceManager.GetString("MenuCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;削除&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuDelete {
            get {
                return ResourceManager.GetString("MenuDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;編集(_E)&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuEdit {
            get {
                return ResourceManager.GetString("MenuEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;リストをファイルで出力&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuExportListToFile {
            get {
                return ResourceManager.GetString("MenuExportListToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;開く&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuOpen {
            get {
                return ResourceManager.GetString("MenuOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エクスプローラーで開く&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuOpenInExplorer {
            get {
                return ResourceManager.GetString("MenuOpenInExplorer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;プロパティ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuProperty {
            get {
                return ResourceManager.GetString("MenuProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;リスト保存&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuSaveList {
            get {
                return ResourceManager.GetString("MenuSaveList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;すべて選択&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuSelectAll {
            get {
                return ResourceManager.GetString("MenuSelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;更新&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuUpdate {
            get {
                return ResourceManager.GetString("MenuUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;指定にフォルダは読み込まれています。
        ///
        ///以下の手順で複数フォルダを取り込むことも可能です。
        ///
        ///1.エクスプロラーを開く
        ///2.ツリービューを右クリック、新規登録を指定
        ///3.取り込みたいフォルダを指定
        ///4.登録済、フォルダを選択して[取込]ボタンをクリックしてください。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageAlreadyExplored {
            get {
                return ResourceManager.GetString("MessageAlreadyExplored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エラー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageErrorTitle {
            get {
                return ResourceManager.GetString("MessageErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;有効期限切れのため取り込むことができません。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageExpired {
            get {
                return ResourceManager.GetString("MessageExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;取り込みエラー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageExpiredTitle {
            get {
                return ResourceManager.GetString("MessageExpiredTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルが読みこまれていないため、取り込みを開始できません。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFailedToLoad {
            get {
                return ResourceManager.GetString("MessageFailedToLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エラー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFailedToLoadTitle {
            get {
                return ResourceManager.GetString("MessageFailedToLoadTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルかフォルダーにアクセスできません。
        ///ファイルかフォルダーが削除されているか、ユーザー権限が不足しています。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFileOrFolderNotAccessible {
            get {
                return ResourceManager.GetString("MessageFileOrFolderNotAccessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;項目が選択されていないため実行できません。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNoTarget {
            get {
                return ResourceManager.GetString("MessageNoTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;OK&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;開く&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;オプション&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;解析&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Parse {
            get {
                return ResourceManager.GetString("Parse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;パス&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;解析対象のフォルダを指定して下さい。&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PleaseSelectParseFolder {
            get {
                return ResourceManager.GetString("PleaseSelectParseFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;追加されたアイテム：&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropAdded {
            get {
                return ResourceManager.GetString("PropAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;アーカイブ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropArchive {
            get {
                return ResourceManager.GetString("PropArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;属性&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropAttribute {
            get {
                return ResourceManager.GetString("PropAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;作成日時が変化:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangeCreation {
            get {
                return ResourceManager.GetString("PropChangeCreation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;変更されたアイテム：&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChanged {
            get {
                return ResourceManager.GetString("PropChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;変更前：&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangedElement {
            get {
                return ResourceManager.GetString("PropChangedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ハッシュ値が変化:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangeHashValue {
            get {
                return ResourceManager.GetString("PropChangeHashValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;アクセス日時が変化:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangeLastAccess {
            get {
                return ResourceManager.GetString("PropChangeLastAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;更新日時が変化:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangeLastWrite {
            get {
                return ResourceManager.GetString("PropChangeLastWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;サイズが変化:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangeSize {
            get {
                return ResourceManager.GetString("PropChangeSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;状態が変化:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropChangeStatus {
            get {
                return ResourceManager.GetString("PropChangeStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;圧縮&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropCompressed {
            get {
                return ResourceManager.GetString("PropCompressed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;作成日時&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropCreateTime {
            get {
                return ResourceManager.GetString("PropCreateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;削除されたアイテム：&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropDeleted {
            get {
                return ResourceManager.GetString("PropDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;暗号化&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropEncrypted {
            get {
                return ResourceManager.GetString("PropEncrypted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル属性&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropFileAttribute {
            get {
                return ResourceManager.GetString("PropFileAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルID&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropFileID {
            get {
                return ResourceManager.GetString("PropFileID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル名&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropFileName {
            get {
                return ResourceManager.GetString("PropFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダID&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropFolderID {
            get {
                return ResourceManager.GetString("PropFolderID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ハッシュ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropHash {
            get {
                return ResourceManager.GetString("PropHash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ハッシュ値&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropHashValue {
            get {
                return ResourceManager.GetString("PropHashValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;非表示&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropHidden {
            get {
                return ResourceManager.GetString("PropHidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;最終アクセス日時&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropLastAccessTime {
            get {
                return ResourceManager.GetString("PropLastAccessTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;更新日時&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropLastWriteTime {
            get {
                return ResourceManager.GetString("PropLastWriteTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;MD5&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropMD5 {
            get {
                return ResourceManager.GetString("PropMD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;情報なし&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropNA {
            get {
                return ResourceManager.GetString("PropNA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;未計算&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropNoHash {
            get {
                return ResourceManager.GetString("PropNoHash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;コンテンツ インデックス&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropNotContentIndexed {
            get {
                return ResourceManager.GetString("PropNotContentIndexed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;オフライン&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropOffline {
            get {
                return ResourceManager.GetString("PropOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ローカルにある OneDrive ファイル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropOneDriveLocal {
            get {
                return ResourceManager.GetString("PropOneDriveLocal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;常にオンライン OneDrive ファイル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropOneDriveOnline {
            get {
                return ResourceManager.GetString("PropOneDriveOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;パス&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropPath {
            get {
                return ResourceManager.GetString("PropPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;読み取り専用&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropReadOnly {
            get {
                return ResourceManager.GetString("PropReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SHA1&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropSHA1 {
            get {
                return ResourceManager.GetString("PropSHA1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SHA256&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropSHA256 {
            get {
                return ResourceManager.GetString("PropSHA256", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;システム&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropSystem {
            get {
                return ResourceManager.GetString("PropSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;一時ファイル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string PropTemporary {
            get {
                return ResourceManager.GetString("PropTemporary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;保存&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;名前をつけて保存&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データ保存&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SaveData {
            get {
                return ResourceManager.GetString("SaveData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;検索&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SearchFile {
            get {
                return ResourceManager.GetString("SearchFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SearchFolder {
            get {
                return ResourceManager.GetString("SearchFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;正規表現&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SearchRegex {
            get {
                return ResourceManager.GetString("SearchRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;検索結果&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SearchResult {
            get {
                return ResourceManager.GetString("SearchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダーエクスプローラー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SheetFolderExplorer {
            get {
                return ResourceManager.GetString("SheetFolderExplorer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ログ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string SheetLog {
            get {
                return ResourceManager.GetString("SheetLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;フォルダー数:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string statusFolderCount {
            get {
                return ResourceManager.GetString("statusFolderCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;作業状況:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string statusProgress {
            get {
                return ResourceManager.GetString("statusProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;総ファイル数:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string statusTotalFileCount {
            get {
                return ResourceManager.GetString("statusTotalFileCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;総ファイルサイズ:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string statusTotalFileSize {
            get {
                return ResourceManager.GetString("statusTotalFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;検索結果&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TabSearchResult {
            get {
                return ResourceManager.GetString("TabSearchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ファイルエクスプローラーFilesDB.xmldata読込&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TitleOpenDatabase {
            get {
                return ResourceManager.GetString("TitleOpenDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;キャンセル&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipCancel {
            get {
                return ResourceManager.GetString("TooltipCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;結果をクリアします&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipClear {
            get {
                return ResourceManager.GetString("TooltipClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;エラーファイル一覧&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipErrorFile {
            get {
                return ResourceManager.GetString("TooltipErrorFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データベースを読み込みます&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipLoadData {
            get {
                return ResourceManager.GetString("TooltipLoadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;オプション&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipOptions {
            get {
                return ResourceManager.GetString("TooltipOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;画面を更新&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipParse {
            get {
                return ResourceManager.GetString("TooltipParse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データ情報&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipSave {
            get {
                return ResourceManager.GetString("TooltipSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;名前をつけて保存&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipSaveAs {
            get {
                return ResourceManager.GetString("TooltipSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ツリービュー&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipTreeView {
            get {
                return ResourceManager.GetString("TooltipTreeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;選択したフォルダーの情報を更新&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TooltipUpdate {
            get {
                return ResourceManager.GetString("TooltipUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;総ファイル数:&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TotalFileCount {
            get {
                return ResourceManager.GetString("TotalFileCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;合計サイズ&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string TotalFileSize {
            get {
                return ResourceManager.GetString("TotalFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;データ更新&quot; に類似した型のローカライズされた文字列を検索します。
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
    }
}
