/*
 * Saves a window's position, size and state to a UTF-16 text file, restores them, and centers a
 * window over another. When no file is given, both save and load use ExecutionFolder\<module
 * name>.pos, so a window saved without a path is restored without one. The text is produced by
 * Serialize and read back by ObjectExtension.Deserialize.
 */
using System;
using System.Diagnostics;
using System.Extension;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;

namespace System.Windows.Extension
{
    public static class WindowExtension
    {
        #region clas [WindowPosition]
        /// <summary>
        /// Serialized form of a window's placement. ExportPosition leaves Name unset.
        /// </summary>
        [DataContract]
        public class WindowPosition
        {
            [DataMember]
            public double Left { get; set; }
            [DataMember]
            public double Top { get; set; }
            [DataMember]
            public double Width { get; set; }
            [DataMember]
            public double Height { get; set; }
            [DataMember]
            public WindowState State { get; set; }
            [DataMember]
            public string Name { get; set; }
        }
        #endregion

        /// <summary>
        /// Module name up to its first dot: "tool.exe" gives "tool", and "my.tool.exe" gives "my".
        /// </summary>
        static string GetExecutionFileName()
        {
            return Process.GetCurrentProcess().MainModule.ModuleName.Split('.')[0];
        }
        public static string ExportPosition(this Window window)
        {
            WindowPosition wp = new WindowPosition()
            {
                Left = window.Left,
                Top = window.Top,
                Width = window.Width,
                Height = window.Height,
                State = window.WindowState,
            };
            return wp.Serialize();
        }
        public static void SavePosition(this Window window, string file)
        {
            var txt = ExportPosition(window);
            if (string.IsNullOrWhiteSpace(file))
                file = Shared.Directories.ExecutionFolder + @"\" + GetExecutionFileName() + ".pos";
            using StreamWriter w = new StreamWriter(file, false, Encoding.Unicode);
            w.Write(txt);
            w.Close();
            w.Dispose();
        }
        /// <summary>
        /// Uses the parent's Width and Height but the window's ActualWidth and ActualHeight, so the
        /// window must already be laid out. A parent at Left 100 with Width 800 and a window
        /// ActualWidth of 400 gives Left 300.
        /// </summary>
        public static void PositionToCenter(this Window window, Window parent)
        {
            window.Left = parent.Left + (parent.Width - window.ActualWidth) / 2;
            window.Top = parent.Top + (parent.Height - window.ActualHeight) / 2;
        }
        public static void LoadPosition(this Window window, string file)
        {
            if (string.IsNullOrWhiteSpace(file))
                file = Shared.Directories.ExecutionFolder + @"\" + GetExecutionFileName() + ".pos";
            string text = "";
            WindowPosition p;
            // A missing file leaves the window as it is.
            if (File.Exists(file))
            {
                StreamReader r = new StreamReader(file, Encoding.Unicode);
                text = r.ReadToEnd();
                r.Close();
                r.Dispose();

                // Deserialize runs before any assignment, so text that cannot be read leaves the
                // window unchanged, and the error is swallowed.
                try
                {
                    p = ObjectExtension.Deserialize<WindowPosition>(text);
                    window.Left = p.Left;
                    window.Top = p.Top;
                    window.Width = p.Width;
                    window.Height = p.Height;
                    window.WindowState = p.State;
                }
                catch
                {

                }

            }

        }
    }
}
