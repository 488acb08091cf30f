/*
 * Hands out numeric ids for file names and folder names, and keeps each id's name in a sorted list
 * for that kind. Ids start at 1 and go up by one per call, so the same name given twice gets two
 * ids. The counter is advanced atomically, and list inserts share one lock, so concurrent callers
 * get distinct ids.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace FolderExplorer
{
    public class NameMapper
    {
        public SortedList<long, string> FileMapList { get; set; }
        public SortedList<long, string> FolderMapList { get; set; }

        private object lockObject;
        private long FileNameIndex;
        private long FolderNameIndex;

        public NameMapper()
        {
            FileNameIndex = 0;
            FolderNameIndex = 0;
            lockObject = new object();
            FileMapList = new SortedList<long, string>();
            FolderMapList = new SortedList<long, string>();
        }

        /// <summary>
        /// Restarts both counters so numbering begins at 1 again, and empties both lists.
        /// </summary>
        public void Reset()
        {
            FileNameIndex = 0;
            FolderNameIndex = 0;
            FileMapList.Clear();
            FolderMapList.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetFileNameIndex(string filename)
        {
            var idx = Interlocked.Increment(ref FileNameIndex);
            lock (lockObject)
            {
                // The id is taken before the lock, so inserts can arrive out of id order. The
                // sorted list still keeps them in order.
                FileMapList.Add(idx, filename);
            }
            return idx;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetFolderNameIndex(string foldername)
        {
            var idx = Interlocked.Increment(ref FolderNameIndex);
            lock (lockObject)
            {
                FolderMapList.Add(idx, foldername);
            }
            return idx;
        }
    }
}
