/*
 * Event data carrying an optional folder node and an optional message. Each constructor sets to
 * null whichever of the two it is not given, and both can still be set afterwards.
 */
namespace FolderExplorer
{
    /// <summary>
    /// 通知用のイベント汎用クラス
    /// </summary>
    public class FolderEventArgs : System.EventArgs
    {
        public FolderEventArgs()
        {
            Node = null;
            Message = null;
        }

        public FolderEventArgs(string message) : base()
        {
            Message = message;
            Node = null;
        }

        public FolderEventArgs(FolderNode node)
        {
            Node = node;
            Message = null;
        }

        public FolderEventArgs(FolderNode node, string message) : base()
        {
            Node = node;
            Message = message;
        }

        public string Message { get; set; }
        public FolderNode Node { get; set; }
    }
}
