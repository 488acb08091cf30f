/*
 * Builds the application's machine-wide, per-user local and per-user roaming folder paths. Each is
 * the special-folder root, then the company name, then optionally the application name, with Data,
 * Config, Log and Temp under the local application folder. Company name, application name and
 * version come from an assembly and are cached in static fields. That assembly is the one passed
 * to SetTargetApplication, or the process entry assembly if none was set. Call
 * SetTargetApplication before the first path is read when folders should follow another assembly,
 * then PrepareDirectories to create the tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Shared
{
    /// <summary>
    /// Directoryクラス
    /// </summary>
    public static class Directories
    {
        /// <summary>
        /// Null means fall back to the entry assembly; it is changed only through
        /// SetTargetApplication.
        /// </summary>
        private static Assembly _assembly;
        private static string _applicationversion;
        private static string _applicationname;
        private static string _applicationfilename;
        private static string _companyname;

        public static string ExecutionFolder
        {
            get
            {
                // This is the folder of this shared library's assembly, which need not be the
                // executable's folder.
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// ローカルコモンのパス
        /// </summary>
        public static string CommonCompanyDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CompanyName;
            }
        }
        /// <summary>
        /// ローカルローカルのパス
        /// </summary>
        public static string LocalCompanyDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CompanyName;
            }
        }
        /// <summary>
        /// ローカルローミングのパス
        /// </summary>
        public static string RoamingCompanyDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + CompanyName;
            }
        }

        /// <summary>
        /// コモンアプリケーションのパス
        /// </summary>
        public static string CommonApplicationDirectory
        {
            get
            {
                // Plain concatenation: with company Co and application App this is the
                // CommonApplicationData folder followed by \Co\App.
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + CompanyName + "\\" + ApplicationName;
            }
        }
        /// <summary>
        /// ローカルアプリケーションのパス
        /// </summary>
        public static string LocalApplicationDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + CompanyName + "\\" + ApplicationName;
            }
        }
        /// <summary>
        /// ローミングアプリケーションのパス
        /// </summary>
        public static string RoamingApplicationDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + CompanyName + "\\" + ApplicationName;
            }
        }

        /// <summary>
        /// デフォルトのデータディレクトリのパス
        /// </summary>
        public static string LocalDataDirectory
        {
            get
            {
                // Data, Config, Log and Temp all sit under the local application folder, not the
                // roaming one.
                return LocalApplicationDirectory + "\\Data";
            }
        }

        /// <summary>
        /// デフォルトのコンフィギュレーションディレクトリのパス
        /// </summary>
        public static string LocalConfigDirectory
        {
            get
            {
                return LocalApplicationDirectory + "\\Config";
            }
        }
        /// <summary>
        /// デフォルトのログディレクトリのパス
        /// </summary>
        public static string LocalLogDirectory
        {
            get
            {
                return LocalApplicationDirectory + "\\Log";
            }
        }

        /// <summary>
        /// デフォルトのテンポラリディレクトリのパス
        /// </summary>
        public static string LocalTempDirectory
        {
            get
            {
                return LocalApplicationDirectory + "\\Temp";
            }
        }

        /// <summary>
        /// 各種ディレクトリを準備
        /// </summary>
        public static void PrepareDirectories()
        {
            // Parents are listed before children. CreateDirectory also creates missing parents, so
            // each Exists check only skips a redundant call.
            if (!Directory.Exists(CommonCompanyDirectory)) Directory.CreateDirectory(CommonCompanyDirectory);
            if (!Directory.Exists(LocalCompanyDirectory)) Directory.CreateDirectory(LocalCompanyDirectory);
            if (!Directory.Exists(RoamingCompanyDirectory)) Directory.CreateDirectory(RoamingCompanyDirectory);
            if (!Directory.Exists(CommonApplicationDirectory)) Directory.CreateDirectory(CommonApplicationDirectory);
            if (!Directory.Exists(LocalApplicationDirectory)) Directory.CreateDirectory(LocalApplicationDirectory);
            if (!Directory.Exists(RoamingApplicationDirectory)) Directory.CreateDirectory(RoamingApplicationDirectory);
            if (!Directory.Exists(LocalDataDirectory)) Directory.CreateDirectory(LocalDataDirectory);
            if (!Directory.Exists(LocalConfigDirectory)) Directory.CreateDirectory(LocalConfigDirectory);
            if (!Directory.Exists(LocalLogDirectory)) Directory.CreateDirectory(LocalLogDirectory);
            if (!Directory.Exists(LocalTempDirectory)) Directory.CreateDirectory(LocalTempDirectory);
        }

        public static void SetTargetApplication(Assembly assembly)
        {
            // Clears the cached name, version and company so that the next read recomputes them
            // from the new assembly. The cached executable file name is kept because it comes from
            // the process, not from an assembly.
            _applicationname = null;
            _applicationversion = null;
            _companyname = null;
            _assembly = assembly;
        }

        public static string ApplicationVersion
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_applicationversion))
                {
                    // GetEntryAssembly returns null when the process was not started from a
                    // managed executable, and the next line then throws.
                    Assembly a = (_assembly == null) ? Assembly.GetEntryAssembly() : _assembly;
                    _applicationversion = a.FullName.Split(new char[] { ',' })[1].Split(new char[] { '=' })[1];
                }

                return _applicationversion;
            }
        }

        public static string ApplicationName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_applicationname))
                {
                    Assembly a = (_assembly == null) ? Assembly.GetEntryAssembly() : _assembly;
                    // The first comma field of FullName is the simple name, e.g. App from App,
                    // Version=….
                    _applicationname = a.FullName.Split(new char[] { ',' })[0];
                }
                return _applicationname;
            }
        }

        public static string ApplicationFileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_applicationfilename))
                    _applicationfilename = Process.GetCurrentProcess().MainModule.FileName;

                return _applicationfilename;
            }
        }

        /// <summary>
        /// カンパニー名
        /// </summary>
        public static string CompanyName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_companyname))
                {

                    Assembly a = (_assembly == null) ? Assembly.GetEntryAssembly() : _assembly;
                    // Read from the file version resource of the assembly's file. If it is null or
                    // blank, the whitespace test makes every later read query it again.
                    _companyname = FileVersionInfo.GetVersionInfo(a.Location).CompanyName;
                }

                return _companyname;
            }
        }

}
}
