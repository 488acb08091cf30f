/*
 * Appends text lines to a log file named after today's day of the month inside the local log
 * directory, so the same file name comes round again in a later month. Write and WriteData each
 * empty the file first when its creation date's day of year differs from today's. Write adds a
 * timestamp and holds a shared lock. WriteException combines one Write header with WriteData
 * sections. The Debug variants are compiled out of callers built without DEBUG, and the Window
 * overload can also show a dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;

namespace Shared {
    /// <summary>
    /// ログ
    /// </summary>
    public static class Logging {
        private static readonly object objLock = new object();

        /// <summary>
        /// ログファイル名
        /// </summary>
        public static string LogFileName {
            get {
                if (!Directory.Exists(Directories.LocalLogDirectory)) {
                    Directory.CreateDirectory(Directories.LocalLogDirectory);
                }
                // The directory is created first so callers can open the path at once; on the 7th
                // this gives "<dir>\07 - log.txt".
                return string.Format("{0}\\{1:D2} - log.txt", Directories.LocalLogDirectory, DateTime.Today.Day);
            }
        }


        public static void Write(string strLine) {
            lock ( objLock ) {
                DateTime creationtime = File.GetCreationTime(LogFileName);
                // Only the day of year is compared, not the year, so a file created on the same
                // day of an earlier year passes as current.
                if ( creationtime.DayOfYear != DateTime.Today.DayOfYear ) {
                    FileInfo file = new FileInfo(LogFileName);

                    // CreateText empties the reused file before today's lines are appended.
                    using ( StreamWriter sw = file.CreateText() ) {
                        sw.Write("");
                    }

                    // The creation time is stamped here because emptying an existing file keeps
                    // its old creation time, and without this every later call would empty it
                    // again.
                    file.CreationTime = DateTime.Now;
                }
                
                // FileShare.Write lets another writer open the file while this stream is open.
                using ( FileStream stream = new FileStream(LogFileName, FileMode.Append, FileAccess.Write, FileShare.Write) ) {
                    // UTF-16 is used, and the byte-order mark is written only when the file is
                    // still empty, not before each appended line.
                    using ( StreamWriter sw = new StreamWriter(stream, Encoding.Unicode) ) {
                        string strMsg = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {strLine}";
                        sw.WriteLine(strMsg);
                        sw.Close();
                    }
                }
            }
        }



        /// <summary>
        /// The DEBUG condition removes the whole call, including its argument evaluation, from
        /// callers built without that symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public static void WriteDebug(string strLine) {
            Write(strLine);
        }


        public static void WriteError(string strLine) {
            Write("Error - " + strLine);
        }

        [Conditional("DEBUG")]
        public static void WriteDebugError(string strLine) {
            WriteError(strLine);
        }



        /// <summary>
        /// Unlike Write, this takes no lock and adds no timestamp, and it deletes an out-of-date
        /// file instead of emptying it.
        /// </summary>
        public static void WriteData(string strLine) {
            DateTime creationtime = File.GetCreationTime(LogFileName);
            if ( creationtime.DayOfYear != DateTime.Today.DayOfYear ) {
                if ( File.Exists(LogFileName) ) {
                    File.Delete(LogFileName);
                }
            }

            using ( FileStream stream = new FileStream(LogFileName, FileMode.Append, FileAccess.Write, FileShare.Write) ) {
                using ( StreamWriter sw = new StreamWriter(stream, Encoding.Unicode) ) {
                    sw.WriteLine(strLine);
                    sw.Close();
                }
            }
        }
        [Conditional("DEBUG")]
        public static void WriteDebugData(string strLine) {
            WriteData(strLine);
        }


        public static void WriteException(Exception e) {
            // The lock is re-entrant, so the nested Write call does not block, and the whole block
            // is not interleaved with lines from other Write or WriteException callers.
            lock ( objLock ) {
                Write(string.Format("EXCEPTION ERROR!!!!!!!: {0}", e.Source));
                WriteData("=====================================");
                WriteData("[Message]");
                WriteData(string.Format("{0}", e.Message));
                WriteData("-------------------------------------");
                WriteData("[Stack Trace]");
                WriteData(string.Format("{0}", e.StackTrace));
                // Only one level of inner exception is logged, and each of its sections is skipped
                // when empty.
                if ( e.InnerException != null ) {
                    if ( !string.IsNullOrEmpty(e.InnerException.Source) ) {
                        WriteData("-------------------------------------");
                        WriteData("[Inner Source]");
                        WriteData(string.Format("{0}", e.InnerException.Source));
                    }
                    if ( !string.IsNullOrEmpty(e.InnerException.Message) ) {
                        WriteData("-------------------------------------");
                        WriteData("[Inner Message]");
                        WriteData(string.Format("{0}", e.InnerException.Message));
                    }
                    if ( !string.IsNullOrEmpty(e.InnerException.StackTrace) ) {
                        WriteData("-------------------------------------");
                        WriteData("[Inner Stack Trace]");
                        WriteData(string.Format("{0}", e.InnerException.StackTrace));
                    }
                }
                WriteData("=====================================");
            }
        }
        public static void Write(byte[] buffer) {
            StringBuilder strLine = new StringBuilder();
            int nCount = buffer.Length;
            int nIndex = 0;
            // Each byte becomes two uppercase hex digits plus a space, so {0x0A, 0xFF} logs "0A FF
            // " with a trailing space, and an empty array logs only the timestamp.
            for ( ; nCount > 0 ; nCount-- ) {
                strLine.Append(string.Format("{0:X2} ", buffer[nIndex++]));
            }
            Write(strLine.ToString());
        }


        [Conditional("DEBUG")]
        public static void WriteDebugException(Exception e) {
            WriteException(e);
        }

        /// <summary>
        ///例外発生時の対応
        /// </summary>
        /// <param name="e">発生した例外</param>
        /// <param name="window">typeof(Exception)のWindow 又はnull</param>
        /// <param name="fCloseWindow">ウインドを閉じるか</param>
        public static void Write(Exception e, Window window, bool fCloseWindow) {
            // The block is passed to Write, so it also gets the timestamped prefix in addition to
            // its own Date field.
            string strErr = "---------------------------------------------------\r\n";
            strErr += string.Format(
                "Date:{0}\r\nHResult:{1}\r\nSource:{2}\r\nMessage:{3}\r\nStack Trace:\r\n{4}",
                DateTime.Now,
                e.HResult,
                e.Source,
                e.Message,
                e.StackTrace
            );
            Write(strErr);
            // With no window the exception is only logged; otherwise the modal dialog shows the
            // log path, and the window closes only after the user dismisses it.
            if ( window != null ) {
                strErr = string.Format("エラーログを保存しました。\r\n({0})\r\n", LogFileName) + strErr;
                MessageBox.Show( strErr, "例外が発生しました。", MessageBoxButton.OK);
                if ( fCloseWindow ) {
                    window.Close();
                }
            }
        }

    }
}
