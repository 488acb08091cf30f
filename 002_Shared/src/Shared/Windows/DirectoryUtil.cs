using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Shared.Windows
{
    /// <summary>
    /// Lists a folder's files or subfolders as FileData. Each enumeration lists the folder anew,
    /// so a result can be enumerated more than once; a folder that cannot be read gives nothing.
    /// </summary>
    public static class DirectoryUtil
    {
        public static IEnumerable<FileData> EnumerateFilesData(string path, string searchPattern, SearchOption searchOption)
        {
            return Enumerate(path, searchPattern, searchOption, false);
        }

        public static IEnumerable<FileData> EnumerateDirectoriesData(string path, string searchPattern, SearchOption searchOption)
        {
            return Enumerate(path, searchPattern, searchOption, true);
        }

        private static IEnumerable<FileData> Enumerate(string path, string searchPattern, SearchOption searchOption, bool directories)
        {
            // Only this folder's matches of the pattern are listed here. The recursion below lists
            // subfolders with "*", so folder names need not match the pattern.
            foreach (var data in Find(path, searchPattern).Where(d => d.IsDirectory == directories))
            {
                yield return data;
            }
            if (searchOption == SearchOption.AllDirectories)
            {
                // Depth-first; each level keeps its find handle open while its subfolders are
                // listed.
                foreach (var folder in Find(path, "*").Where(d => d.IsDirectory))
                {
                    foreach (var data in Enumerate(folder.FullName, searchPattern, searchOption, directories))
                    {
                        yield return data;
                    }
                }
            }
        }

        private static IEnumerable<FileData> Find(string path, string searchPattern)
        {
            // Pattern and folder are joined into one search path, for example "dir" and "*.txt"
            // give "dir\*.txt".
            var handle = NativeMethods.FindFirstFileW(Path.Combine(path, searchPattern), out var findData);
            if (handle == NativeMethods.INVALID_HANDLE_VALUE)
            {
                yield break;
            }
            try
            {
                do
                {
                    // Skipped, otherwise recursion would revisit the same folder or its parent
                    // without end.
                    if (findData.cFileName == "." || findData.cFileName == "..")
                    {
                        continue;
                    }
                    var fullName = Path.Combine(path, findData.cFileName);
                    yield return new FileData(ref fullName, ref findData);
                } while (NativeMethods.FindNextFileW(handle, out findData));
            }
            finally
            {
                // Also runs when a consumer disposes the iterator before the end, so the find
                // handle is closed then too.
                NativeMethods.FindClose(handle);
            }
        }
    }
}
