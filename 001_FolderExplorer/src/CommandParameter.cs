/*
 * Holds the options parsed from the command line at startup for the main window.
 */
namespace FolderExplorer
{
    /// <summary>
    /// コマンドライン引数のパラメータ
    /// </summary>
    public class CommandParameter
    {
        public string SearchPath { get; set; }
        public string SaveDataPath { get; set; }
        public string OpenDataPath { get; set; }
        public bool IsKeepActive { get; set; }
    }
}
