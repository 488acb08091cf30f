/*
 * Walks a directory tree into FolderNode objects, either as a first scan through Parse or as a
 * rescan that compares the disk with an existing tree through Update. Each ExplorerFolderAsync
 * call reads one level and builds or refreshes the child nodes. It then hands each child to the
 * project ThreadPool, or recurses into it directly when the pool gives no task. Shared state is
 * the running totals updated with Interlocked, the cancellation source replaced per scan, and
 * CallStackCount, which tracks calls still in progress because the pool's tasks end early.
 * ExplorerFolderMainAsync raises Status and Started, waits for both the pool and that counter to
 * empty, then raises Completed and stores the root in Node.
 */
using FolderExplorer.Model;
using Shared;
using Shared.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace FolderExplorer
{
    public class ParseFolderEventArg : EventArgs
    {

        public FolderNode Node { get; set; }
    }
    public class ParseFolder : BindableObject
    {

        /// <summary>
        /// Raised once per scan from ExplorerFolderMainAsync: StatusEvent with the start message,
        /// StartedEvent before any totals change, and CompletedEvent with the root after all work
        /// drains.
        /// </summary>
        public event EventHandler<FolderEventArgs> StatusEvent;
        public event EventHandler<FolderEventArgs> StartedEvent;
        public event EventHandler<FolderEventArgs> CompletedEvent;

        /// <summary>
        /// Shared with every node the scan creates; ThreadCount, the anonymizing flags,
        /// SearchFolderType and CompareElements are all read from it during a scan.
        /// </summary>
        public SearchParameter Parameter { get; set; }
        /// <summary>
        /// Given to the root only while IsAnonymizing holds, and to new children of a first scan
        /// under the same rule; Clear resets it.
        /// </summary>
        public NameMapper FileFolderNameMapper { get; set; }

        /// <summary>
        /// Either option makes the scan number names through FileFolderNameMapper.
        /// </summary>
        private bool IsAnonymizing => Parameter.AnonymizeFolderName || Parameter.AnonymizeFileName;

        /// <summary>
        /// The project's own pool, sized from Parameter.ThreadCount; Parse and Update re-apply that
        /// count because Parameter can be replaced after construction.
        /// </summary>
        private ThreadPool threadPool;
        /// <summary>
        /// Null until the first ExplorerFolderMainAsync, which creates a new source for each scan.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Set to the root only when ExplorerFolderMainAsync finishes; Clear sets it back to null.
        /// </summary>
        public FolderNode Node { get; set; } = null;
        /// <summary>
        /// Plain fields sit behind the Total properties so Interlocked can update them by ref from
        /// many pool threads; the property setters assign without interlocking.
        /// </summary>
        private long _TotalFolderCount = 0;
        private long _TotalFolderSize = 0;

        private long _TotalFileCount = 0;
        private long _TotalErrorFileCount = 0;

        /// <summary>
        /// Number of ExplorerFolderAsync calls still running, plus children queued on the pool but
        /// not yet started; the main loop waits for it to reach zero.
        /// </summary>
        private long CallStackCount = 0;
        public long TotalFolderCount { get => _TotalFolderCount; set => _TotalFolderCount = value; }
        public long TotalFolderSize { get => _TotalFolderSize; set => _TotalFolderSize = value; }
        public long TotalFileCount { get => _TotalFileCount; set => _TotalFileCount = value; }
        public long TotalErrorFileCount { get => _TotalErrorFileCount; set => _TotalErrorFileCount = value; }
        public string StatusMessage => statusmessage;

        private string statusmessage = "";

        public ParseFolder()
        {
            // The pool size comes from a fresh SearchParameter; if Parameter is replaced later,
            // the next Parse or Update resizes the pool.
            FileFolderNameMapper = new NameMapper();
            Parameter = new SearchParameter();
            threadPool = new ThreadPool(Parameter.ThreadCount);
            cancellationTokenSource = null;

        }

        public async Task<FolderNode> Parse(string path)
        {
            // Root node built with no mapper; it gets FileFolderNameMapper below only when
            // anonymizing.
            var folder = new FolderNode(null);
            threadPool.MaxThreadCount = Parameter.ThreadCount;
            if (IsAnonymizing)
            {
                folder.FileFolderNameMapper = FileFolderNameMapper;
            }
            else
            {
                folder.FileFolderNameMapper = null;
            }

            var thisdir = new System.IO.DirectoryInfo(path);
            folder.Date = DateTime.Now;
            folder.Parent = null;
            // The root keeps its full path both as FolderFullName and as FolderName, and its name
            // is never replaced by an anonymized one.
            folder.FolderFullName = thisdir.FullName;
            folder.FolderName = thisdir.FullName;
            folder.Attributes = thisdir.Attributes;
            folder.CreationTime = thisdir.CreationTime;
            folder.LastAccessTime = thisdir.LastAccessTime;
            folder.LastWriteTime = thisdir.LastWriteTime;
            folder.Parameter = Parameter;
            // The root's folder count starts at 1; each scanned level later adds to its own node
            // through AddFolderFolderCount.
            folder.FolderFolderCount = 1;
            // The root's files load before the scan starts, since ExplorerFolderMainAsync adds the
            // root's SizeInFolder and file count to the totals first thing.
            await folder.UpdateFiles(false);
            // Reset before each scan, since ExplorerFolderMainAsync waits for this counter to
            // return to zero.
            CallStackCount = 0;
            // Not awaited: Parse returns the root while the scan continues, and the caller learns
            // of completion through CompletedEvent or IsRunning.
            ExplorerFolderMainAsync(folder, false);
            return folder;
        }


        public async Task<FolderNode> Update(FolderNode folder)
        {
            // Returns null without scanning when anonymizing is on or the root carries a mapper;
            // children are matched by FolderName, and anonymized names would not equal the names
            // on disk.
            if (IsAnonymizing || folder.FileFolderNameMapper != null)
            {
                return null;
            }
            threadPool.MaxThreadCount= Parameter.ThreadCount;
            var dinfo = new System.IO.DirectoryInfo(folder.FolderFullName);
            // CompareFolderElements yields the changed elements as flags, and
            // Parameter.CompareElements masks them. Only differences in selected elements mark the
            // root Updated, so a difference whose bit is not set in CompareElements leaves the
            // root untouched.
            if ((folder.CompareFolderElements(dinfo)&(FolderUpdateElement)Parameter.CompareElements) != 0) 
            {
                folder.UpdateStatus = UpdateStatus.Updated;
                folder.Date = DateTime.Now;
                folder.FolderFullName = dinfo.FullName;
                // Only a root shows its full path as its name; a subfolder keeps its parent.
                folder.FolderName = folder.Parent == null ? dinfo.FullName : dinfo.Name;
                folder.Attributes = dinfo.Attributes;
                folder.CreationTime = dinfo.CreationTime;
                folder.LastAccessTime = dinfo.LastAccessTime;
                folder.LastWriteTime = dinfo.LastWriteTime;
            }
            folder.Parameter = Parameter;

            // The |= keeps an Updated already set above when UpdateFiles reports its own status
            // for the files.
            folder.UpdateStatus |= await folder.UpdateFiles(true);
            CallStackCount = 0;
            // Awaited here, unlike in Parse, so Update returns only after the rescan and the
            // Completed event.
            await ExplorerFolderMainAsync(folder, true);
            return folder;
        }

        public void Clear()
        {
            // Totals return to zero only here; Parse and Update add to whatever is left from
            // earlier scans.
            TotalFileCount = 0;
            TotalFolderCount = 0;
            TotalFolderSize = 0;
            TotalErrorFileCount = 0;
            FileFolderNameMapper.Reset();
            if (Node != null)
            {
                Node = null;
            }
        }

        public bool IsRunning()
        {
            // Pool tasks return at the scan's first await, so the calls still in progress count too.
            if (threadPool.ThreadCount > 0 || Interlocked.Read(ref CallStackCount) > 0)
            {
                return true;
            }
            return false;
        }

        public void Cancel()
        {
            // Only the source of the latest scan is cancelled. Workers check it at the start of
            // each call and on each loop pass and stop enumerating, but nodes already built stay
            // in the tree.
            cancellationTokenSource.Cancel();
        }

        private async Task<FolderNode> ExplorerFolderMainAsync(FolderNode folder, bool fDiffCheck)
        {
            // Copied to locals so a handler removed during the scan cannot null the field between
            // the check and the call.
            var statusEvent = this.StatusEvent;
            var startedEvent = this.StartedEvent;
            var completedEvent = this.CompletedEvent;
            if (statusEvent != null)
            {
                var e = new FolderEventArgs(Properties.Resources.LogStartParse);
                statusEvent.Invoke(this, e);
            }
            if (startedEvent != null)
            {
                startedEvent.Invoke(this, new FolderEventArgs());
            }
            // The root counts toward the totals here; the children count as ExplorerFolderAsync
            // creates them.
            Interlocked.Increment(ref _TotalFolderCount);
            Interlocked.Add(ref _TotalFolderSize, folder.SizeInFolder);
            Interlocked.Add(ref _TotalFileCount, folder.Files.Count);

            // A fresh source per scan, so an earlier Cancel does not stop this one.
            cancellationTokenSource = new CancellationTokenSource();
            // RunTask hands back either a task that is started below or null. The lambda starts
            // ExplorerFolderAsync without awaiting it, so the pool task ends once that call first
            // yields.
            var parseTask = threadPool.RunTask(() =>
            {
                ExplorerFolderAsync(folder.FolderFullName, folder, fDiffCheck).ConfigureAwait(false);
            });
            // When the pool returns no task the root is scanned on this call instead.
            if (parseTask != null)
            {
                parseTask.Start();
                await parseTask;
            }
            else
            {
                await ExplorerFolderAsync(folder.FolderFullName, folder, fDiffCheck);
            }
            // WaitAll covers only the pool tasks, which finish early. The loop then polls
            // CallStackCount every 10 ms, blocking this thread, until every call has finished.
            await threadPool.WaitAll();
            while (CallStackCount > 0)
            {
                Thread.Sleep(10);
            }

            if (completedEvent != null)
            {
                var e = new FolderEventArgs(folder);
                completedEvent.Invoke(this, e);
            }

            // Node is set after CompletedEvent, so a handler must read the root from the event
            // argument, not from Node.
            Node = folder;
            return folder;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private async Task ExplorerFolderAsync(string path, FolderNode node, bool fDiffCheck)
        {

            // Returns before the counter increment, so a cancelled call leaves CallStackCount
            // unchanged.
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            // Children to descend into, keyed by their real full path. That path is the one
            // enumerated next, even when the node shows an anonymized name.
            SortedList<string, FolderNode> listFolders = new SortedList<string, FolderNode>();

            Interlocked.Increment(ref CallStackCount);

            // Reads one level only; deeper levels come from the recursive calls below.
            var directories = DirectoryUtil.EnumerateDirectoriesData(path, "*", System.IO.SearchOption.TopDirectoryOnly);

            if (fDiffCheck == true)
            {
                foreach (var folder in directories)
                {
                    FolderNode childNode = null;

                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    // Entries without the Directory attribute are passed over.
                    if ((folder.Attributes & System.IO.FileAttributes.Directory) != 0)
                    {//Directory

                        // A plain directory always passes; one with other attributes passes only
                        // when one of them is in SearchFolderType. For example, Directory|Hidden
                        // is kept only if SearchFolderType includes the Hidden bit.
                        if (folder.Attributes == System.IO.FileAttributes.Directory
                            || ((folder.Attributes & (System.IO.FileAttributes)Parameter.SearchFolderType) != 0))
                        {
                            FolderNode currentNode = null;

                            // Matched by FolderName against the name on disk, so a renamed folder
                            // is treated as a new child; if several children share a name, the
                            // first wins.
                            currentNode = node.Children.Where(item => item.FolderName == folder.Name).FirstOrDefault();

                            if (currentNode == null)
                            {
                                childNode = new FolderNode(null);
                                childNode.Parameter = Parameter;
                                childNode.Parent = node;
                                // Marked Added; its metadata comes from the enumerated entry, and
                                // it counts into the totals and into the parent's folder count
                                // once its files are loaded.
                                childNode.UpdateStatus = UpdateStatus.Added;
                                childNode.Date = DateTime.Now;
                                childNode.FolderFullName = folder.FullName;
                                childNode.FolderName = folder.Name;
                                childNode.Attributes = folder.Attributes;
                                childNode.LastAccessTime = folder.LastAccessTime;
                                childNode.LastWriteTime = folder.LastWriteTime;
                                childNode.CreationTime = folder.CreationTime;
                                // As in a first scan, a failure while loading a new child is
                                // logged and that child is skipped.
                                try
                                {
                                    await childNode.UpdateFiles(fDiffCheck);
                                }
                                catch (Exception ex)
                                {
                                    Logging.WriteException(ex);
                                    continue;
                                }
                                Interlocked.Increment(ref _TotalFolderCount);
                                node.AddFolderFolderCount(1);
                                Interlocked.Add(ref _TotalFolderSize, childNode.SizeInFolder);
                                Interlocked.Add(ref _TotalFileCount, childNode.Files.Count);
                                Interlocked.Add(ref _TotalErrorFileCount, childNode.ErrorFileCount);

                                node.Children.Add(childNode);
                                listFolders.Add(folder.FullName, childNode);
                            }
                            else
                            {
                                currentNode.Parameter = Parameter;
                                if ((currentNode.CompareFolderElements(folder) & (FolderUpdateElement)Parameter.CompareElements) != 0)
                                {
                                    currentNode.Date = DateTime.Now;
                                    currentNode.FolderFullName = folder.FullName;
                                    currentNode.FolderName = folder.Name;
                                    currentNode.Attributes = folder.Attributes;
                                    currentNode.LastAccessTime = folder.LastAccessTime;
                                    currentNode.LastWriteTime = folder.LastWriteTime;
                                    currentNode.CreationTime = folder.CreationTime;
                                }
                                // The node's old figures come out of the totals before reloading,
                                // and its new ones go back in after, so the totals change by the
                                // difference; for example, 100 bytes before and 150 after adds 50.
                                Interlocked.Add(ref _TotalFolderSize, currentNode.SizeInFolder * -1);
                                Interlocked.Add(ref _TotalFileCount, currentNode.Files.Count * -1);
                                Interlocked.Add(ref _TotalErrorFileCount, currentNode.ErrorFileCount * -1);

                                // A failure while reloading is logged, and the node keeps what was
                                // loaded before it.
                                UpdateStatus status = UpdateStatus.Same;
                                try
                                {
                                    status = await currentNode.UpdateFiles(fDiffCheck);
                                }
                                catch (Exception ex)
                                {
                                    Logging.WriteException(ex);
                                }
                                // ORed in, so an earlier status on the node is kept alongside what
                                // this reload reports.
                                currentNode.UpdateStatus |= status;
                                Interlocked.Add(ref _TotalFolderSize, currentNode.SizeInFolder);
                                Interlocked.Add(ref _TotalFileCount, currentNode.Files.Count);
                                Interlocked.Add(ref _TotalErrorFileCount, currentNode.ErrorFileCount);
								// Existing children are descended into as well, so the rescan
								// reaches every level that still exists.
								listFolders.Add(folder.FullName, currentNode);
							}
							childNode = null;
                        }
                    }
                }
            }
            else
            {

               
                foreach (var folder in directories)
                {

                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    if ((folder.Attributes & System.IO.FileAttributes.Directory) != 0)
                    {
                        if (folder.Attributes == System.IO.FileAttributes.Directory
                            || ((folder.Attributes & (System.IO.FileAttributes)Parameter.SearchFolderType) != 0))

                        {
                            // Gets the mapper only when anonymizing, the same rule Parse applies
                            // to the root.
                            var childNode = new FolderNode(IsAnonymizing ? FileFolderNameMapper : null);
                            try
                            {
                                {
                                    childNode.Parent = node;
                                    childNode.Parameter = Parameter;
                                    childNode.Date = DateTime.Now;
                                    childNode.FolderFullName = folder.FullName;
                                    childNode.FolderName = folder.Name;
                                    childNode.Attributes = folder.Attributes;
                                    childNode.LastAccessTime = folder.LastAccessTime;
                                    childNode.LastWriteTime = folder.LastWriteTime;
                                    childNode.CreationTime = folder.CreationTime;
                                    // Files load before the totals read SizeInFolder, the file
                                    // count and ErrorFileCount.
                                    await childNode.UpdateFiles(fDiffCheck);
                                    Interlocked.Increment(ref _TotalFolderCount);
                                    Interlocked.Add(ref _TotalFolderSize, childNode.SizeInFolder);
                                    Interlocked.Add(ref _TotalFileCount, childNode.Files.Count);
                                    Interlocked.Add(ref _TotalErrorFileCount, childNode.ErrorFileCount);
                                    if (Parameter.AnonymizeFolderName)
                                    {
                                        // The name is replaced only after the node is filled and
                                        // counted, and only FolderName and the tail of
                                        // FolderFullName change.
                                        var idxname = this.FileFolderNameMapper.GetFolderNameIndex(folder.Name);
                                        // Cuts the real name off the end of the full path and
                                        // appends D plus the index minus one in eight digits; for
                                        // example, C:\data\reports with index 1 becomes
                                        // C:\data\D00000000.
                                        childNode.FolderFullName = childNode.FolderFullName.Substring(0, childNode.FolderFullName.Length - childNode.FolderName.Length);
                                        childNode.FolderName = $"D{idxname - 1:D8}";
                                        childNode.FolderFullName += childNode.FolderName;
                                    }
                                    node.Children.Add(childNode);
                                    listFolders.Add(folder.FullName, childNode);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A child that fails is neither attached nor descended into, and
                                // the scan goes on with its siblings.
                                Logging.WriteException(ex);
                            }

                        }
                    }
                }
            }

            // Set once this level is enumerated, before the children's own scans run.
            node.IsParsed = true;

            foreach (var item in listFolders)
            {
                // Children go to the pool in SortedList key order, and each pool task starts the
                // child call without awaiting it.
                var parseTask = threadPool.RunTask(() =>
                {
                    ExplorerFolderAsync(item.Key, item.Value, fDiffCheck).ConfigureAwait(false);
                    // The child has counted itself by now, so the count held for it is given back.
                    Interlocked.Decrement(ref CallStackCount);
                });
                if (parseTask != null)
                {
                    // Counted for the child before it is queued, so the main loop cannot see zero
                    // while the child waits to start.
                    Interlocked.Increment(ref CallStackCount);
                    parseTask.Start();
                }
                else
                {
                    // With no pool task, the child is scanned inline and awaited, so this call
                    // continues only after the child's call has returned.
                    await ExplorerFolderAsync(item.Key, item.Value, fDiffCheck);
                }
            }

            if (fDiffCheck == false)
            {
                // Counts every entry the enumeration returned at this level, including ones
                // skipped by the attribute filter; a rescan counts only the folders it finds new,
                // where it creates them.
                node.AddFolderFolderCount(directories.Count());
            }
            // Decremented after AddFolderFolderCount, so the main loop sees zero only once this
            // count is added.
            Interlocked.Decrement(ref CallStackCount);

            return;
        }





    }
}
