/*
 * Saves a tree of folder nodes, with their files, error entries and per-folder date and file-type
 * summaries, into one SQLite file, and rebuilds that tree when the file is opened again. Open and
 * Save both go through OpenDatabase, which replaces all eight table collections and resets the ID
 * counters. Saving flattens the tree into one list per table and writes each list in a single
 * AddRange/Commit. Loading reads every table in pages, indexes folders by ID, links each child to
 * its parent, then attaches file and summary rows to their folders. Both directions report through
 * StatusEvent, StartedEvent and CompletedEvent, and through throttled Progress property changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Shared;
using Shared.Data.SQLite;
using FolderExplorer.Model;
using FolderExplorer.Properties;

namespace FolderExplorer
{
    /// <summary>
    /// Keeps one SQLiteCollection per table, all on the same database file, together with the
    /// progress state shown while a save or load runs.
    /// </summary>
    public class FolderDatabase : BindableObject, IDisposable
    {

        #region "Define Variables"

        /// <summary>
        /// Handlers are copied into locals before each call, so a handler removed on another thread
        /// between the null check and the call cannot cause a NullReferenceException.
        /// </summary>
        public event EventHandler<FolderEventArgs> StatusEvent;
        public event EventHandler<FolderEventArgs> StartedEvent;
        public event EventHandler<FolderEventArgs> CompletedEvent;

        /// <summary>
        /// Each collection is null until the first Open or Save and becomes null again after Close.
        /// </summary>
        public SQLiteCollection<FileItemModel> FileCollection { get; set; }
        public SQLiteCollection<FileErrorItemModel> ErrorFileCollection { get; set; }
        public SQLiteCollection<FolderItemModel> FolderCollection { get; set; }
        public SQLiteCollection<FileListByLastAccessDateModel> FileListByLastAccessDateCollection { get; set; }
        public SQLiteCollection<FileListByLastWriteDateModel> FileListByLastWriteDateCollection { get; set; }
        public SQLiteCollection<FileListByCreationDateModel> FileListByCreationDateCollection { get; set; }
        public SQLiteCollection<FileListByTypeModel> FileListByTypeCollection { get; set; }
        public SQLiteCollection<GlobalModel> GlobalCollection { get; set; }

        public SearchParameter Parameter { get; set; }

        /// <summary>
        /// Each counter starts at 1. After a load, each one holds the highest ID read from its
        /// table plus one, or 1 if the table is empty.
        /// </summary>
        public long FolderIndex = 1;
        public long FileIndex = 1;
        public long ErrorFileIndex = 1;
        public long CreationDateIndex = 1;
        public long LastAccessDateIndex = 1;
        public long LastWriteDateIndex = 1;
        public long FileTypeIndex = 1;
        /// <summary>
        /// Progress is a percentage from 0 to 100, computed as ProgressCount / TotalCount * 100.
        /// Both counts are reset at the start of each save and each load.
        /// </summary>
        public double Progress { get; set; } = 0;
        public long TotalCount { get; set; } = 0;
        public long ProgressCount { get; set; } = 0;

        public bool IsLoading { get { return isloading; } }
        public bool IsSaving { get { return issaving; } }

        private readonly string Version = "Version";
        private string DatabasePath { get; set; }
        private string DatabaseFileName { get; set; }

        private FolderItemModel RootNode { get; set; }
        public string StatusMessage { get { return statusmessage; } }

        /// <summary>
        /// Page size for the paged reads in ParseData. A page that returns fewer rows ends that
        /// table's loop.
        /// </summary>
        private readonly int ReadCount = 500;
        private string statusmessage = "";
        private bool isloading = false;
        private bool issaving = false;

        #endregion

        public FolderDatabase()
        {
            Parameter = new SearchParameter();
        }

        /// <summary>
        /// Every collection is null-checked before it is disposed, so Close can be called
        /// repeatedly. A second call finds only nulls and does nothing.
        /// </summary>
        public void Close()
        {
            if (FileCollection != null)
            {
                FileCollection.Dispose();
            }
            if (FolderCollection != null)
            {
                FolderCollection.Dispose();
            }
            if (ErrorFileCollection != null)
            {
                ErrorFileCollection.Dispose();
            }
            if (GlobalCollection != null)
            {
                GlobalCollection.Dispose();
            }
            if (FileListByLastAccessDateCollection != null)
            {
                FileListByLastAccessDateCollection.Dispose();
            }
            if (FileListByLastWriteDateCollection != null)
            {
                FileListByLastWriteDateCollection.Dispose();
            }
            if (FileListByCreationDateCollection != null)
            {
                FileListByCreationDateCollection.Dispose();
            }
            if(FileListByTypeCollection!=null)
            {
                FileListByTypeCollection.Dispose();
            }

            FileCollection = null;
            ErrorFileCollection = null;
            FolderCollection = null;
            GlobalCollection = null;
            FileListByLastAccessDateCollection = null;
            FileListByLastWriteDateCollection = null;
            FileListByCreationDateCollection = null;
            FileListByTypeCollection = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Returns false without raising any event when the file lacks a table or has a different
        /// version. Otherwise it raises the status and started events, loads the tree into node,
        /// raises completed, and returns ParseData's result.
        /// </summary>
        public bool Open(string filename, ThreadSafeObservableCollection<FolderNode> node)
        {

            DatabaseFileName = filename;
            if (OpenDatabase(false))
            {
                var statusEvent = StatusEvent;
                var startedEvent = StartedEvent;
                var completedEvent = CompletedEvent;
                Progress = 0;
                TotalCount = 0;
                if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogStartParseDatafile));
                if (startedEvent != null) startedEvent(this, new FolderEventArgs());
                var fRet = ParseData(node);
                if (completedEvent != null) completedEvent(this, new FolderEventArgs());
                return fRet;
            }
            return false;
        }

        /// <summary>
        /// The file is always deleted and recreated before writing, so a save replaces the whole
        /// file rather than adding to it. The reset path of OpenDatabase always returns true, so
        /// its result is not checked.
        /// </summary>
        public void Save(string filename, ThreadSafeObservableCollection<FolderNode> nodes)
        {
            DatabaseFileName = filename;
            OpenDatabase(true);
            SaveNode(nodes);
        }

        /// <summary>
        /// Closes and replaces all collections and resets every index to 1. With fReset the file is
        /// deleted and rebuilt with empty tables and a version row. Without it, the file is accepted
        /// only when all eight tables exist and the stored version matches the running application.
        /// </summary>
        private bool OpenDatabase(bool fReset)
        {
            // Collections from an earlier open or save are closed first, so their connections do
            // not keep the file locked or refuse the new collections.
            Close();
            FileCollection = new SQLiteCollection<FileItemModel>();
            ErrorFileCollection = new SQLiteCollection<FileErrorItemModel>();
            FolderCollection = new SQLiteCollection<FolderItemModel>();
            GlobalCollection = new SQLiteCollection<GlobalModel>();
            FileListByCreationDateCollection = new SQLiteCollection<FileListByCreationDateModel>();
            FileListByLastAccessDateCollection = new SQLiteCollection<FileListByLastAccessDateModel>();
            FileListByLastWriteDateCollection = new SQLiteCollection<FileListByLastWriteDateModel>();
            FileListByTypeCollection = new SQLiteCollection<FileListByTypeModel>();

            // Counters return to 1 here, so a save that follows a load does not continue from the
            // loaded IDs.
            FolderIndex = 1;
            FileIndex = 1;
            ErrorFileIndex = 1;
            CreationDateIndex = 1;
            LastAccessDateIndex = 1;
            LastWriteDateIndex = 1;
            FileTypeIndex = 1;

            // Deleting the file before the collections open it means the tables created below
            // start out empty.
            if (fReset && File.Exists(DatabaseFileName))
            {
                File.Delete(DatabaseFileName);
            }
            // All eight collections open the same file, one table each.
            FileCollection.OpenDatabase(DatabaseFileName);
            FolderCollection.OpenDatabase(DatabaseFileName);
            ErrorFileCollection.OpenDatabase(DatabaseFileName);
            GlobalCollection.OpenDatabase(DatabaseFileName);
            FileListByCreationDateCollection.OpenDatabase(DatabaseFileName);
            FileListByLastAccessDateCollection.OpenDatabase(DatabaseFileName);
            FileListByLastWriteDateCollection.OpenDatabase(DatabaseFileName);
            FileListByTypeCollection.OpenDatabase(DatabaseFileName);

            if (fReset)
            {
                if (FileCollection.IsTableExist() == false)
                {
                    FileCollection.CreateTable();
                }
                if (FolderCollection.IsTableExist() == false)
                {
                    FolderCollection.CreateTable();
                }
                if (ErrorFileCollection.IsTableExist() == false)
                {
                    ErrorFileCollection.CreateTable();
                }
                if (GlobalCollection.IsTableExist() == false)
                {
                    GlobalCollection.CreateTable();
                }
                if (FileListByCreationDateCollection.IsTableExist() == false)
                {
                    FileListByCreationDateCollection.CreateTable();
                }
                if (FileListByLastAccessDateCollection.IsTableExist() == false)
                {
                    FileListByLastAccessDateCollection.CreateTable();
                }
                if (FileListByLastWriteDateCollection.IsTableExist() == false)
                {
                    FileListByLastWriteDateCollection.CreateTable();
                }
                if(FileListByTypeCollection.IsTableExist()==false)
                {
                    FileListByTypeCollection.CreateTable();
                }
                // The version row written here is what the non-reset branch later compares against
                // the running application version.
                GlobalCollection.Add(new GlobalModel() { Element = Version, Value = Directories.ApplicationVersion });
            }
            else
            {
                // A file missing any one of the eight tables is rejected before its version is
                // read.
                if(FileCollection.IsTableExist()==false ||
                    FolderCollection.IsTableExist()==false ||
                    ErrorFileCollection.IsTableExist()==false ||
                    GlobalCollection.IsTableExist()==false||
                    FileListByCreationDateCollection.IsTableExist()==false||
                    FileListByLastAccessDateCollection.IsTableExist()==false||
                    FileListByLastWriteDateCollection.IsTableExist()==false||
                    FileListByTypeCollection.IsTableExist() == false)
                {
                    return false;
                }
                // First throws InvalidOperationException when all tables exist but no Version row
                // is present.
                var version = GlobalCollection.Where(x => x.Element == Version).First().Value;
                if(version != Directories.ApplicationVersion)
                {
                    var statusEvent = StatusEvent;
                    if (statusEvent != null) statusEvent(this, new FolderEventArgs(string.Format(Resources.LogDataFileVersionDoesNotMatch, version, Directories.ApplicationVersion)));
                    return false;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Collects every row of the tree into per-table lists, then writes the lists in a fixed
        /// order: folders, files, errors, creation dates, last-access dates, last-write dates,
        /// types. Each table is committed before the next one starts.
        /// </summary>
        private void SaveNode(ThreadSafeObservableCollection<FolderNode> nodes)
        {
            var statusEvent = StatusEvent;
            var startedEvent = StartedEvent;
            var completedEvent = CompletedEvent;

            var folders = new List<FolderItemModel>();
            var files = new List<FileItemModel>();
            var errors = new List<FileErrorItemModel>();
            var creations = new List<FileListByCreationDateModel>();
            var lastaccesses = new List<FileListByLastAccessDateModel>();
            var lastwrites = new List<FileListByLastWriteDateModel>();
            var types = new List<FileListByTypeModel>();

            ProgressCount = 0;
            TotalCount = 0;
            issaving = true;
            if (startedEvent != null) startedEvent(this, new FolderEventArgs());
            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogSaveToFile));

            // The estimate comes from the counts each root node carries for its whole subtree.
            // Example: one root with 3 folders, 10 files and 2 errors gives 15.
            foreach (var value in nodes)
            {
                TotalCount += value.FolderFolderCount;
                TotalCount += value.FolderFileCount;
                TotalCount += value.ErrorFileCount;

            }
            // The estimate is doubled because the same folders and files are counted twice: once
            // while PrepareData walks the tree and once when their lists are written. With the
            // example above, 15 becomes 30.
            TotalCount += TotalCount;

            // Root nodes go into the folder list first. PrepareData then adds the descendants, so
            // every parent row comes before its children's rows.
            foreach (var value in nodes)
            {
                folders.Add(value);
                PrepareData(folders, files, errors, creations, lastaccesses, lastwrites, types, value);
            }

            // The summary and error rows are known only after the walk, so they are added to the
            // total once, for their single write step.
            TotalCount += errors.Count() +
                          creations.Count() +
                          lastaccesses.Count() +
                          lastwrites.Count() +
                          types.Count();

            // Each RaisePropertyProgress call after a commit advances ProgressCount by the rows
            // just written.
            FolderCollection.AddRange(folders);
            FolderCollection.Commit();
            RaisePropertyProgress(folders.Count());

            FileCollection.AddRange(files);
            FileCollection.Commit();
            RaisePropertyProgress(files.Count());

            ErrorFileCollection.AddRange(errors);
            ErrorFileCollection.Commit();
            RaisePropertyProgress(errors.Count());

            FileListByCreationDateCollection.AddRange(creations);
            FileListByCreationDateCollection.Commit();
            RaisePropertyProgress(creations.Count());

            FileListByLastAccessDateCollection.AddRange(lastaccesses);
            FileListByLastAccessDateCollection.Commit();
            RaisePropertyProgress(lastaccesses.Count());

            FileListByLastWriteDateCollection.AddRange(lastwrites);
            FileListByLastWriteDateCollection.Commit();
            RaisePropertyProgress(lastwrites.Count());

            FileListByTypeCollection.AddRange(types);
            FileListByTypeCollection.Commit();
            RaisePropertyProgress(types.Count());

            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogCompleteToSave));
            if (completedEvent != null) completedEvent(this, new FolderEventArgs());

            issaving = false;

        }

        /// <summary>
        /// Adds count to ProgressCount on every call. It raises property changes at most once per
        /// 200 ms of Environment.TickCount; calls inside that window only accumulate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void RaisePropertyProgress(long count)
        {
            ProgressCount += count;
            // tickcount is static, so the 200 ms window is shared by every FolderDatabase
            // instance.
            if (Environment.TickCount < tickcount + 200)
            {
                return;
            }

            tickcount = Environment.TickCount;

            // ProgressCount is clamped to TotalCount so the bar stops at 100. Example: 1200 of
            // 1000 becomes 1000, which gives Progress 100.
            ProgressCount = Math.Min(ProgressCount, TotalCount);
            Progress = ProgressCount / (double)TotalCount * 100;
            Progress = Math.Min(Progress, 100);
            RaisePropertyChanged("Progress");
            RaisePropertyChanged("ProgressCount");
        }

        /// <summary>
        /// Appends a node's children, files, own error entries and summary rows to the lists, then
        /// recurses into each child. All children of a node are appended before any grandchild, and
        /// every row ends up below its parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void PrepareData(List<FolderItemModel> folders,
                                List<FileItemModel> files,
                                List<FileErrorItemModel> errors,
                                List<FileListByCreationDateModel> creations,
                                List<FileListByLastAccessDateModel> lastaccesses,
                                List<FileListByLastWriteDateModel> lastwrites,
                                List<FileListByTypeModel> types,
                                FolderNode node)
        {
            folders.AddRange(node.Children);
            files.AddRange(node.Files);
            // Only error entries whose FolderID is this node's ID are collected here, so entries
            // belonging to another folder in this node's ErrorFiles are not written under this
            // node.
            foreach (var value in node.ErrorFiles)
            {
                if (value.FolderID == node.ID)
                {
                    errors.Add(value);
                }
            }
            // The sorted lists' keys are not written, only their Values. On load the keys are
            // rebuilt from each row's date or extension.
            creations.AddRange(node.FilesByCreation.Values);
            lastaccesses.AddRange(node.FilesByLastAccess.Values);
            lastwrites.AddRange(node.FilesByLastWrite.Values);
            types.AddRange(node.FileTypeList.Values);

            // This update is not throttled or clamped, so Progress is raised once for every node
            // visited.
            ProgressCount += node.Children.Count + node.Files.Count;
            Progress = ProgressCount / (double)TotalCount * 100;
            RaisePropertyChanged("Progress");
            RaisePropertyChanged("ProgressCount");

            // Recursion depth equals the depth of the folder tree.
            foreach (var value in node.Children)
            {
                PrepareData(folders, files, errors, creations, lastaccesses, lastwrites, types, value);
            }

        }

        /// <summary>
        /// Rebuilds the tree in stages. First all folders are read and indexed by ID in sortFolder.
        /// Then each folder's Children collection is registered by its ID. Parents are linked and
        /// full names set in ID order. Then each row of the five per-folder tables is attached to
        /// the folder its FolderID names. Finally, folders with ParentID 0 are added to
        /// nodeCollection as roots.
        /// </summary>
        private bool ParseData(ThreadSafeObservableCollection<FolderNode> nodeCollection)
        {
            var statusEvent = StatusEvent;
            var rootIDs = new List<long>();
            var sortFolder = new SortedList<long, FolderNode>();
            var dicChild = new SortedList<long, ThreadSafeObservableCollection<FolderNode>>();
            var folders = new List<FolderItemModel>();
            var files = new List<FileItemModel>();
            var errors = new List<FileErrorItemModel>();
            var creations = new List<FileListByCreationDateModel>();
            var lastaccesses = new List<FileListByLastAccessDateModel>();
            var lastwrites = new List<FileListByLastWriteDateModel>();
            var types = new List<FileListByTypeModel>();
            isloading = true;
            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogStartLoading));
            ProgressCount = 0;
            // TotalCount is the sum of the row counts of the seven data tables, so each row read
            // advances progress by one.
            TotalCount = FolderCollection.Count() + FileCollection.Count() + ErrorFileCollection.Count() + FileListByCreationDateCollection.Count() + FileListByLastWriteDateCollection.Count() + FileListByLastAccessDateCollection.Count() + FileListByTypeCollection.Count();
            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadFolders));
            var pageno = 0;
            int rcount;
            //New FolderNode
            do
            {
                folders.Clear();
                // pageno is passed to CopyTo as the position to read from. After each page it is
                // set to the highest ID seen plus one. Example: a page with IDs 1 to 500 leaves
                // pageno at 501 for the next read.
                rcount = FolderCollection.CopyTo(folders, pageno, ReadCount);
                foreach (var value in folders)
                {
                    var node = new FolderNode(value, Parameter);
                    node.Children = new ThreadSafeObservableCollection<FolderNode>();
                    node.Files = new ThreadSafeObservableCollection<FileItemModel>();
                    node.ErrorFiles = new ThreadSafeObservableCollection<FileErrorItemModel>();
                    node.FilesByCreation = new SortedList<long, FileListByCreationDateModel>();
                    node.FilesByLastAccess = new SortedList<long, FileListByLastAccessDateModel>();
                    node.FilesByLastWrite = new SortedList<long, FileListByLastWriteDateModel>();
                    node.FileTypeList = new SortedList<string, FileListByTypeModel>();

                    node.IsParsed = true;
                    // The nodes are created with empty child and summary collections, which the
                    // later stages fill. SortedList.Add throws ArgumentException if two folder
                    // rows share an ID.
                    sortFolder.Add(value.ID, node);

                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);

                    // ParentID 0 marks a root. Its full name is its own folder name.
                    if (value.ParentID == 0)
                    {
                        node.FolderFullName = value.FolderName;
                        rootIDs.Add(value.ID);
                    }
                }
                // When a table has an exact multiple of 500 rows, one extra read returns no rows
                // and ends the loop.
                pageno++;
            } while (rcount == ReadCount);
            // FolderIndex becomes one more than the highest folder ID. Example: IDs up to 742 give
            // 743.
            FolderIndex = pageno;

            //FolderChildList
            pageno = 0;
            // dicChild maps each folder ID to that folder's Children collection, so a child can be
            // added to its parent by ParentID alone.
            for (; pageno < sortFolder.Count(); pageno++)
            {
                var key = sortFolder.Values[pageno].ID;
                if (!dicChild.ContainsKey(key))
                {
                    dicChild.Add(key, sortFolder.Values[pageno].Children);
                }
            }

            // FullName
            if (sortFolder.Count > 0)
            {
                // The folder with the lowest ID gets its own name as its full name, in case it is
                // not marked with ParentID 0.
                sortFolder.Values[0].FolderFullName = sortFolder.Values[0].FolderName;
            }

            // FolderChild
            pageno = 0;
            // The walk goes in ascending ID order. A parent's full name is therefore already built
            // when its child is reached, as long as every parent has a lower ID than its children.
            // A ParentID with no loaded folder, such as 0, leaves the node unlinked.
            for (; pageno < sortFolder.Count(); pageno++)
            {
                var key = sortFolder.Values[pageno].ParentID;
                if (dicChild.ContainsKey(key))
                {
                    dicChild[key].Add(sortFolder.Values[pageno]);
                    sortFolder.Values[pageno].Parent = sortFolder[key];
                    // Example: a parent whose full name is C:\Data and a child named Logs give
                    // C:\Data\Logs.
                    sortFolder.Values[pageno].FolderFullName = sortFolder.Values[pageno].Parent.FolderFullName + "\\" + sortFolder.Values[pageno].FolderName;
                }
            }

            // Files
            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadFiles));
            pageno = 0;
            do
            {
                files.Clear();
                rcount = FileCollection.CopyTo(files, pageno, ReadCount);
                foreach (var value in files)
                {
                    // Each file row must name a loaded folder. Otherwise the SortedList indexer
                    // throws KeyNotFoundException and the load stops.
                    value.Folder = sortFolder[value.FolderID];
                    sortFolder[value.FolderID].Files.Add(value);
                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);
                }
                pageno++;
            } while (rcount == ReadCount);
            FileIndex = pageno;


            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadErrorFileData));
            pageno = 0;
            do
            {
                errors.Clear();
                rcount = ErrorFileCollection.CopyTo(errors, pageno, ReadCount);

                foreach (var value in errors)
                {
                    // Error entries go through AddErrorFile rather than a direct Add on
                    // ErrorFiles.
                    sortFolder[value.FolderID].AddErrorFile(value);
                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);
                }
                pageno++;
            } while (rcount == ReadCount);
            ErrorFileIndex = pageno;


            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadCreationData));
            pageno = 0;
            do
            {
                creations.Clear();
                rcount = FileListByCreationDateCollection.CopyTo(creations, pageno, ReadCount);

                foreach (var value in creations)
                {
                    // ToDateLong of the creation time is the key. SortedList.Add throws
                    // ArgumentException if one folder has two rows with the same key, so each
                    // folder may have only one row per key.
                    sortFolder[value.FolderID].FilesByCreation.Add(value.CreationTime.ToDateLong(), value);
                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);
                }
                pageno++;
            } while (rcount == ReadCount);
            CreationDateIndex = pageno;


            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadLastAccessData));
            pageno = 0;
            do
            {
                lastaccesses.Clear();
                rcount = FileListByLastAccessDateCollection.CopyTo(lastaccesses, pageno, ReadCount);

                foreach (var value in lastaccesses)
                {
                    // Same rule as for creation dates, keyed by the last-access time.
                    sortFolder[value.FolderID].FilesByLastAccess.Add(value.LastAccessTime.ToDateLong(), value);
                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);
                }
                pageno++;
            } while (rcount == ReadCount);
            LastAccessDateIndex = pageno;

            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadLastWriteData));
            pageno = 0;
            do
            {
                lastwrites.Clear();
                rcount = FileListByLastWriteDateCollection.CopyTo(lastwrites, pageno, ReadCount);

                foreach (var value in lastwrites)
                {
                    // Same rule as for creation dates, keyed by the last-write time.
                    sortFolder[value.FolderID].FilesByLastWrite.Add(value.LastWriteTime.ToDateLong(), value);
                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);
                }
                pageno++;
            } while (rcount == ReadCount);
            LastWriteDateIndex = pageno;


            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogLoadFileTypeData));
            pageno = 0;
            do
            {
                types.Clear();
                rcount = FileListByTypeCollection.CopyTo(types, pageno, ReadCount);
                foreach (var value in types)
                {
                    // The file extension is the key, so each folder may have only one row per
                    // extension.
                    sortFolder[value.FolderID].FileTypeList.Add(value.FileExtension, value);
                    pageno = Math.Max((int)value.ID, pageno);
                    RaisePropertyProgress(1);
                }
                pageno++;
            } while (rcount == ReadCount);
            FileTypeIndex = pageno;


            // Roots are added to nodeCollection in the order their folder rows were read.
            foreach (var folderID in rootIDs)
            {
                nodeCollection.Add(sortFolder[folderID]);
            }
            if (statusEvent != null) statusEvent(this, new FolderEventArgs(Resources.LogCompleteLoadingData));
            isloading = false;
            return true;
        }
        /// <summary>
        /// Holds the Environment.TickCount of the last progress notification. It starts at 0, so
        /// the first call raises a notification once TickCount is past 200.
        /// </summary>
        private static int tickcount = 0;
    }

}
