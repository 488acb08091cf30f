/*
 * Maps file extensions to a readable description of their file type. Descriptions come first from
 * a CSV file embedded in the assembly, which is loaded into one shared sorted list. Otherwise they
 * come from the Windows registry under HKEY_CLASSES_ROOT. Registry answers are added to the same
 * list, so each non-empty extension is looked up in the registry only once. GetApplicationName is
 * the only path that reads or fills the list, and it does so under a single lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

using Microsoft.Win32;

namespace FolderExplorer
{
    /// <summary>
    /// ファイルの拡張子情報マネージャ
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// Keys are extensions with their leading dot, such as ".txt", and values are descriptions.
        /// </summary>
        private static SortedList<string, string> AppNameList = new SortedList<string, string>();
        private static object lockObject = new object();

        /// <summary>
        /// 拡張子リストをリソースから読み込んでハッシュリストに入れます。
        /// 但し、すでに拡張子リストが読み込まれている場合は何もしません。
        /// </summary>
        private static void LoadList()
        {
            // An empty list means nothing has been loaded yet. If the CSV gives no entries, the
            // resource is read again on a later call.
            if (AppNameList.Count <= 0)
            {
                Stream manifestResourceStream;

                // リソースを参照するための便利メソッドを取得
                var myAssembly = Assembly.GetExecutingAssembly();

                // カルチャ情報を取得する。
                var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                var resourceExtensionListName = "FolderExplorer.Resources.ExtensionList.csv";
                var resourceExtensionLocalizeListName = "FolderExplorer.Resources.ExtensionList-" + cultureInfo.ToString().ToLower() + ".csv";

                // リソースストリームを開く
                // The culture-specific list is tried first, e.g. "ExtensionList-ja-jp.csv" for
                // ja-JP. The neutral list is used when that resource is absent.
                manifestResourceStream = myAssembly.GetManifestResourceStream(resourceExtensionLocalizeListName);
                if (manifestResourceStream == null) manifestResourceStream = myAssembly.GetManifestResourceStream(resourceExtensionListName);

                using (var sr = new StreamReader(manifestResourceStream))
                {
                    var recSp = new[] { '\r', '\n' };
                    var itemsSp = new[] { ',' };
                    // Splitting on CR and LF separately leaves an empty string between the two
                    // characters of a CRLF pair, and the blank-line check skips it.
                    var lines = sr.ReadToEnd().Split(recSp);
                    foreach (var line in lines)
                    {
                        if (string.IsNullOrWhiteSpace(line)) continue;

                        // Each line holds the extension without its dot, a comma, then the
                        // description, and only the first two fields are used.
                        var items = line.Split(itemsSp);

                        var ext = "." + items[0];

                        // The first line for an extension wins, and later duplicates are ignored.
                        if (!AppNameList.ContainsKey(ext))
                        {
                            AppNameList.Add(ext, items[1]);
                        }
                    }
                }

                manifestResourceStream.Dispose();
            }
        }

        /// <summary>
        /// 拡張子からアプリケーションの説明を取得する
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <returns>アプリケーションの説明、無い場合は "拡張子 file" の文字列</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetApplicationName(string extension)
        {
            // Lookups use the lower-cased extension, so CSV entries match only if they are written
            // in lower case. The registry search below still gets the original spelling.
            var _extension = extension.ToLower();

            // The lock also serializes the registry lookups, not just access to the list.
            lock (lockObject)
            {
                // Filled under the lock, so two first callers cannot both fill the list.
                LoadList();

                if (AppNameList.ContainsKey(_extension)) return AppNameList[_extension];

                var d = GetDescription(extension);

                // An empty extension is looked up in the registry on every call and is never
                // cached.
                if (!string.IsNullOrEmpty(extension)) AppNameList.Add(_extension, d);

                return d;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string ReadDefaultValue(string regKey)
        {
            // Opens the key read-only. A missing key gives null, and so does a default value that
            // is not a string.
            using (RegistryKey target = Registry.ClassesRoot.OpenSubKey(regKey, false))
            {
                if (target != null)
                {
                    return (target.GetValue("") as string);
                }
            }

            return (null);
        }

        /// <summary>
        /// 指定した拡張子から、ファイルの説明を得る。
        /// </summary>
        /// <param name="ext">拡張子</param>
        /// <returns>ファイルの説明</returns>
        public static string GetDescription(string ext)
        {
            var regKey = "";
            // One leading dot is stripped, so ".txt" and "txt" give the same result. A lone "." is
            // kept as it is.
            if (ext.StartsWith(".") && ext.Length > 1)
                ext = ext.Substring(1);

            using (RegistryKey targetExt = Registry.ClassesRoot.OpenSubKey("." + ext, false))
            {
                if (targetExt != null)
                {
                    // 直接指定
                    string[] targetExtNames = targetExt.GetSubKeyNames();
                    foreach (string name in targetExtNames)
                    {
                        // Only subkeys whose names contain a dot are tried. The candidate is the
                        // default value of the HKEY_CLASSES_ROOT key with that name, and the first
                        // non-empty one ends the scan.
                        if (name.Contains("."))
                        {
                            regKey = ReadDefaultValue(name);
                            if (!string.IsNullOrEmpty(regKey)) break;
                        }
                    }

                    // 規定アプリケーションの取得
                    using (RegistryKey openWithKeys = targetExt.OpenSubKey("OpenWithProgids"))
                    {
                        if (openWithKeys != null)
                        {
                            string[] valueNames = openWithKeys.GetValueNames();
                            // An OpenWithProgids key with no values leaves regKey to the subkey
                            // scan and the "file" fallbacks below.
                            if (valueNames != null && valueNames.Length > 0)
                            {
                                foreach (string valueName in valueNames)
                                {
                                    // A description found here replaces whatever the subkey scan
                                    // found; a value without one leaves it as it is.
                                    var description = ReadDefaultValue(valueName);

                                    // 最初に見つかった説明をregKeyに代入
                                    if (!string.IsNullOrEmpty(description))
                                    {
                                        regKey = description;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Fallbacks, for example for "xyz" with nothing registered: first the default value of
            // the "xyzfile" key, then the plain text "xyz file".
            if (string.IsNullOrEmpty(regKey))
                regKey = ReadDefaultValue(ext + "file");
            if (string.IsNullOrEmpty(regKey))
                regKey = ext + " file";

            return regKey;
        }
    }
}
