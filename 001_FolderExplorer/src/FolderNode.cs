/*
 * Keeps one folder of a scanned directory tree with its files and running totals, and rescans that
 * folder's files from disk. Each node holds its own files and error files, plus totals for size,
 * file count, folder count, extension and date. Every Add or Remove method changes the node and
 * then calls the same method on Parent, so each ancestor's totals include everything below it.
 * UpdateFiles either reads the folder's files afresh or compares them with those stored by an
 * earlier scan, marking files Added, Updated or Deleted and moving the totals by the difference.
 * NumberingIDs then walks the finished tree and gives folders and their child records sequential
 * IDs, linked through FolderID and ParentID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Shared.Windows;
using System.Windows.Controls.Extension;
using FolderExplorer.Model;
using Model = FolderExplorer.Model;
using System.Collections.ObjectModel;

namespace FolderExplorer
{
    /// <summary>
    /// A folder in the tree. Parent links run upward and Children downward, and totals flow upward
    /// through the Add and Remove methods.
    /// </summary>
    public class FolderNode : FolderItemModel
    {
        /* -----------------------------------------------------------------------------
         * プロパティーにT4まわしても良いかと思うが、まあどうでもよい.
         * ----------------------------------------------------------------------------*/
        public ThreadSafeObservableCollection<FolderNode> Children { get; set; }
        /// <summary>
        /// Files found directly in this folder. After a rescan, entries marked Deleted stay in this
        /// list, so a file that comes back can be matched again.
        /// </summary>
        public ThreadSafeObservableCollection<FileItemModel> Files { get; set; }
        /// <summary>
        /// AddErrorFile adds each item at every level up to the root, so this list holds the error
        /// files of this folder and of all its descendants.
        /// </summary>
        public ThreadSafeObservableCollection<FileErrorItemModel> ErrorFiles { get; set; }
        /// <summary>
        /// Each key is the ToDateLong value of a file's creation time, and each entry holds the
        /// count and total size of the files that share that key. The two lists below work the same
        /// way for last access and last write.
        /// </summary>
        public SortedList<long, FileListByCreationDateModel> FilesByCreation { get; set; }      
        public SortedList<long, FileListByLastAccessDateModel> FilesByLastAccess { get; set; }
        public SortedList<long, FileListByLastWriteDateModel> FilesByLastWrite { get; set; }
        /// <summary>
        /// Keyed by the lower-cased extension, so ".JPG" and ".jpg" share one entry.
        /// </summary>
        public SortedList<string, FileListByTypeModel> FileTypeList { get; set; }
        /// <summary>
        /// Null at the root, which is where every upward propagation stops.
        /// </summary>
        public FolderNode Parent { get; set; }
        /// <summary>
        /// Path that UpdateFiles enumerates. It must be set before UpdateFiles is called.
        /// </summary>
        public string FolderFullName { get; set; } = null;
        /// <summary>
        /// Gates IsExpanded: a node cannot be expanded until this is true.
        /// </summary>
        public bool IsParsed { get; set; } = false;
        public Model.SearchParameter Parameter { get; set; } = null;
        /// <summary>
        /// When set, and Parameter.AnonymizeFileName is on, stored file names are replaced by
        /// numbered names built from the mapper's index.
        /// </summary>
        public NameMapper FileFolderNameMapper { get; set; } = null;
        private bool _IsSelected = default(bool);
        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }

            set
            {
                this._IsSelected = value;
                RaisePropertyChanged();
            }
        }
        private bool _IsExpanded = default(bool);
        public bool IsExpanded
        {
            get
            {
                return this._IsExpanded;
            }

            set
            {
                // While IsParsed is false the assignment is dropped without a notification, so a
                // bound tree item stays collapsed.
                if (this.IsParsed == true)
                {
                    this._IsExpanded = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Tree view item shown for this node. Setting it raises a property change like the other
        /// bound properties.
        /// </summary>
        private TreeViewItem _treeviewitem = null;
        public TreeViewItem Item
        {
            get { return this._treeviewitem; }
            set
            {
                this._treeviewitem = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Static, so one lock is shared by every node and guards the FileTypeList of all of them.
        /// The lock below does the same for the three date lists.
        /// </summary>
        private static readonly object lockObjectCount = new object();
        private static readonly object lockObjectDate = new object();

        /// <summary>
        /// Creates every collection and a default Parameter, so the Add methods and UpdateFiles can
        /// be used straight away.
        /// </summary>
        public FolderNode(NameMapper mapper = null)
        {
            FileFolderNameMapper = mapper;
            IsDirty = false;
            IsSelected = false;
            IsExpanded = false;
            IsParsed = false;
            Parameter = new Model.SearchParameter();
            Children = new ThreadSafeObservableCollection<FolderNode>();
            Files = new ThreadSafeObservableCollection<FileItemModel>();
            ErrorFiles = new ThreadSafeObservableCollection<FileErrorItemModel>();
            FileTypeList = new SortedList<string, FileListByTypeModel>();
            FilesByCreation = new SortedList<long, FileListByCreationDateModel>();
            FilesByLastAccess = new SortedList<long, FileListByLastAccessDateModel>();
            FilesByLastWrite = new SortedList<long, FileListByLastWriteDateModel>();
        }

        /// <summary>
        /// Copies the stored values of a folder record. It does not create the collections, set
        /// Parent or set FolderFullName, so the caller must assign these before using the Add
        /// methods or UpdateFiles.
        /// </summary>
        public FolderNode(FolderItemModel folder, Model.SearchParameter param)
        {
            ID = folder.ID;
            ParentID = folder.ParentID;
            FolderName = folder.FolderName;
            Attributes = folder.Attributes;
            FolderSize = folder.FolderSize;
            Date = folder.Date;
            CreationTime = folder.CreationTime;
            LastAccessTime = folder.LastAccessTime;
            LastWriteTime = folder.LastWriteTime;
            SizeInFolder = folder.SizeInFolder;
            FolderFileCount = folder.FolderFileCount;
            FolderFolderCount = folder.FolderFolderCount;
            ErrorFileCount = folder.ErrorFileCount;
            UpdateStatus = folder.UpdateStatus;
            Parameter = param;
        }

        [DataGridExtensionAttribute(Header = "サイズ比率", Width = 80, Format = "{0:F1}", Type = typeof(ProgressBar), SortingPath = nameof(SizeRatio))]
        [DisplayName("サイズ比率")]
        public double SizeRatio
        {
            get
            {
                // Percentage of the parent's size. For example, 250 bytes in a parent of 1000
                // gives 25.0. A root node, or a parent of size 0, gives 0.0 instead of dividing by
                // zero.
                if (this.Parent != null && (this.Parent.FolderSize != 0))
                {
                    var size = ((double)this.FolderSize / (double)this.Parent.FolderSize) * 100;
                    return size;
                }
                return 0.0;
            }

            // Assignments are discarded, because the value is always derived from Parent.
            set
            {
                // Nothing to do.
            }
        }

        [DataGridExtensionAttribute(Header = "ファイル数比率", Width = 80, Format = "{0:F1}", Type = typeof(ProgressBar), SortingPath = nameof(FileCountRatio))]
        [DisplayName("ファイル数比率")]
        public double FileCountRatio
        {
            get
            {
                // Same rule for file counts: 3 files in a parent of 12 gives 25.0. With no parent,
                // or a parent count of 0, the result is 0.0.
                if (this.Parent != null && (this.Parent.FolderFileCount != 0))
                {
                    var size = ((double)this.FolderFileCount / (double)this.Parent.FolderFileCount) * 100;
                    return size;
                }
                return 0.0;
            }

            set
            {
                // Nothing to do.
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddFolderSize(long size)
        {
            // Atomic add on the backing field, so threads scanning sibling folders can add to a
            // shared ancestor at once without losing updates. Adding 100 in a grandchild adds 100
            // to its parent and to the root.
            Interlocked.Add(ref this._FolderSize, size);
            RaisePropertyChanged(nameof(FolderSize));

            if (this.Parent != null)
            {
                this.Parent.AddFolderSize(size);
            }
            // Returns this node's own total as read after the add, which can already include other
            // threads' adds.
            return (this.FolderSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddFolderFileCount(long count)
        {
            // Works like AddFolderSize, but on the file count. A negative count, as UpdateFiles
            // passes for a deleted file, lowers every ancestor too.
            Interlocked.Add(ref this._FolderFileCount, count);
            RaisePropertyChanged(nameof(FolderFileCount));
            if (this.Parent != null)
            {
                this.Parent.AddFolderFileCount(count);
            }
            return (this.FolderFileCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddFolderFolderCount(long count)
        {
            // Works like AddFolderSize, but on the subfolder count, propagating the same delta to
            // every ancestor.
            Interlocked.Add(ref this._FolderFolderCount, count);
            RaisePropertyChanged(nameof(FolderFolderCount));
            if (this.Parent != null)
            {
                this.Parent.AddFolderFolderCount(count);
            }
            
            return (this.FolderFolderCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddErrorFile(FileErrorItemModel item)
        {
            // The count rises by exactly one at each level for each error item.
            Interlocked.Add(ref this._ErrorFileCount, (long)1);
            RaisePropertyChanged(nameof(ErrorFileCount));
            if(this.Parent != null)
            {
                // The parent is updated first, so the same item object lands in the root's
                // ErrorFiles before it lands in this node's.
                this.Parent.AddErrorFile(item);
            }
            // This list is not guarded by a lock here and relies on the collection type for
            // concurrent adds.
            this.ErrorFiles.Add(item);
            return (this.ErrorFileCount);
        }

        /// <summary>
        /// Records a file found on disk as an error file, with its full path as its name.
        /// </summary>
        private long AddErrorFile(FileData file)
        {
            // An error record keeps the full path as its name, whereas entries in Files keep only
            // the name. Date is the time of recording.
            return this.AddErrorFile(new FileErrorItemModel()
            {
                FileName = file.FullName,
                Attributes = file.Attributes,
                CreationTime = file.CreationTime,
                LastAccessTime = file.LastAccessTime,
                LastWriteTime = file.LastWriteTime,
                FileSize = file.Length,
                Date = DateTime.Now,
            });
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddFileTypeCountAndSize(string extension, long _count, long _size)
        {
            // Only this node lower-cases the extension. The parent receives the lowered value, so
            // each level uses the same key.
            var _extension = extension.ToLower();
            // The lock covers only this node's list and is released before the parent call, so the
            // lock is never held across levels.
            lock (lockObjectCount)
            {
                if (this.FileTypeList.ContainsKey(_extension))
                {
                    this.FileTypeList[_extension].AddFileTypeCountAndSize(_count, _size);
                }
                else
                {
                    // A new extension starts its entry with the given count and size, and looks up
                    // ApplicationName once, when the entry is created.
                    FileListByTypeModel item = new FileListByTypeModel()
                    {
                        ApplicationName = FileExtensions.GetApplicationName(_extension),
                        FileExtension = _extension,
                        FileCount = _count,
                        TotalFileSize = _size
                    };
                    this.FileTypeList.Add(_extension, item);
                }
            }

            // Raised outside the lock, so listeners never run while the shared lock is held.
            RaisePropertyChanged(nameof(FileTypeList));
            if (this.Parent != null)
            {
                this.Parent.AddFileTypeCountAndSize(_extension, _count, _size);
            }

            return;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveFileTypeCountAndSize(string extension, long _count, long _size)
        {
            var _extension = extension.ToLower();
            lock (lockObjectCount)
            {
                // An extension that has no entry is skipped at this level, but it is still passed
                // on to the parent. Entries are never removed from the list here.
                if (this.FileTypeList.ContainsKey(_extension))
                {
                    this.FileTypeList[_extension].RemoveFileTypeCountAndSize(_count, _size);
                }
            }

            RaisePropertyChanged(nameof(FileTypeList));
            if (this.Parent != null)
            {
                this.Parent.RemoveFileTypeCountAndSize(_extension, _count, _size);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddFileCountByDate(FileItemModel item)
        {
            lock (lockObjectDate)
            {
                // The same add-or-create step runs for each of the three timestamps. Creating an
                // entry uses .Value on the time, so all three times must be set on the item.
                if (this.FilesByCreation.ContainsKey(item.CreationTime.ToDateLong()))
                {
                    this.FilesByCreation[item.CreationTime.ToDateLong()].AddFileTypeCountAndSize(1, item.FileSize);
                }
                else
                {
                    // The new entry stores only the date part of the time, and counts this one
                    // file and its size.
                    this.FilesByCreation.Add(item.CreationTime.ToDateLong(), new FileListByCreationDateModel()
                    {
                        FileCount = 1,
                        TotalFileSize = item.FileSize,
                        CreationTime = item.CreationTime.Value.Date,
                    });
                }

                if (this.FilesByLastAccess.ContainsKey(item.LastAccessTime.ToDateLong()))
                {
                    this.FilesByLastAccess[item.LastAccessTime.ToDateLong()].AddFileTypeCountAndSize(1, item.FileSize);
                }
                else
                {
                    this.FilesByLastAccess.Add(item.LastAccessTime.ToDateLong(), new FileListByLastAccessDateModel()
                    {
                        FileCount = 1,
                        TotalFileSize = item.FileSize,
                        LastAccessTime = item.LastAccessTime.Value.Date,
                    });
                }

                if (this.FilesByLastWrite.ContainsKey(item.LastWriteTime.ToDateLong()))
                {
                    this.FilesByLastWrite[item.LastWriteTime.ToDateLong()].AddFileTypeCountAndSize(1, item.FileSize);
                }
                else
                {
                    this.FilesByLastWrite.Add(item.LastWriteTime.ToDateLong(), new FileListByLastWriteDateModel()
                    {
                        FileCount = 1,
                        TotalFileSize = item.FileSize,
                        LastWriteTime = item.LastWriteTime.Value.Date,
                    });
                }
            }

            // The parent is updated after this node's lock is released. The whole item is passed,
            // so each level computes the same keys.
            if (this.Parent != null)
            {
                this.Parent.AddFileCountByDate(item);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveFileCountByDate(FileItemModel item)
        {
            lock (lockObjectDate)
            {
                // Buckets with no matching key are skipped. A bucket whose count falls to zero
                // stays in its list.
                if (this.FilesByCreation.ContainsKey(item.CreationTime.ToDateLong()))
                {
                    this.FilesByCreation[item.CreationTime.ToDateLong()].RemoveFileTypeCountAndSize(1, item.FileSize);
                }

                if (this.FilesByLastAccess.ContainsKey(item.LastAccessTime.ToDateLong()))
                {
                    this.FilesByLastAccess[item.LastAccessTime.ToDateLong()].RemoveFileTypeCountAndSize(1, item.FileSize);
                }

                if (this.FilesByLastWrite.ContainsKey(item.LastWriteTime.ToDateLong()))
                {
                    this.FilesByLastWrite[item.LastWriteTime.ToDateLong()].RemoveFileTypeCountAndSize(1, item.FileSize);
                }
            }

            if (this.Parent != null)
            {
                this.Parent.RemoveFileCountByDate(item);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async Task<Model.UpdateStatus> UpdateFiles(bool fDiffCheck)
        {
            long sizeDifference = 0;
            long newFileCount = 0;     //プロパティー使わなくてよいと思うが。
            Model.UpdateStatus updated = Model.UpdateStatus.Same;

            /* ---------------------------- */
            /* ファイル情報の収集前準備      */
            /* ---------------------------- */
            HashAlgorithm algorithm = null;

            // Top directory only, because each subfolder is scanned through its own node.
            var getfiles = DirectoryUtil.EnumerateFilesData(this.FolderFullName, "*", SearchOption.TopDirectoryOnly);

            // The algorithm stays null for NA and for any method not listed. It is disposed at the
            // end only when the method is not NA.
            switch (this.Parameter.HashArgorithm)
            {
                case Model.HashMethod.MD5:
                    algorithm = new MD5CryptoServiceProvider();
                    break;
                case Model.HashMethod.SHA1:
                    algorithm = new SHA1CryptoServiceProvider();
                    break;
                case Model.HashMethod.SHA256:
                    algorithm = new SHA256CryptoServiceProvider();
                    break;
                default:
                    break;
            }

            // Diff path: the stored Files are matched by name against the files now on disk.
            if (fDiffCheck == true)
            {
                int j;

                /* ---------------------------- */
                // ファイルの比較
                // 最後に残っているものは新規ファイル
                /* ---------------------------- */
                SortedList<string, FileData> itemlist = new SortedList<string, FileData>(getfiles.Count(), new AscendingComparer());

                // Keys use ordinal comparison, so names that differ only in case count as
                // different files.
                foreach (var getfile in getfiles)
                {
                    itemlist.Add(getfile.Name, getfile);
                }

                // Index loop over the stored files. New files are appended only after this loop
                // ends, so they are not visited here.
                for (j = 0; j < this.Files.Count; j++)
                {
                    if (itemlist.ContainsKey(this.Files[j].FileName))
                    {
                        var file = itemlist[this.Files[j].FileName];
                        // The differing elements are masked by Parameter.CompareElements, so an
                        // element that is not selected for comparison never counts as a change.
                        var updatestatus = FileItemModel.CompareFileElements(file, this.Files[j]);
                        updatestatus &= (Model.FileUpdatedElement)this.Parameter.CompareElements;

                        //ハッシュ値が空の場合は差異検出しない
                        // The content is hashed whether or not another element differs, so a
                        // change of content alone is found. A hash taken with another algorithm
                        // is not compared, and a file that cannot be read keeps its stored hash.
                        if (this.Parameter.CompareElements.HasFlag(Model.CompareElement.Hash) && this.Parameter.HashArgorithm != Model.HashMethod.NA
                            && this.Files[j].HashArgorithm == this.Parameter.HashArgorithm && !string.IsNullOrWhiteSpace(this.Files[j].HashValue))
                        {
                            try
                            {
                                // The hash is formatted the same way as at the first scan, so the
                                // strings can be compared directly.
                                var hash = ComputeHashValue(file.FullName, algorithm);
                                if (hash != this.Files[j].HashValue)
                                {//ハッシュ値差異
                                    updated |= Model.UpdateStatus.Updated;
                                    updatestatus |= Model.FileUpdatedElement.Hash;
                                    this.Files[j].HashValue = hash;
                                }
                            }
                            catch (Exception ex)
                            {
                                Shared.Logging.WriteException(ex);
                            }
                        }

                        // A file enters this block when a compared element differs, or when it was
                        // marked Deleted and has reappeared.
                        if (updatestatus != 0 || this.Files[j].UpdateStatus == Model.UpdateStatus.Deleted)
                        {
                            // A file marked Deleted that exists again, changed or not, is added back
                            // to the date, type, size and count totals, which were taken out when
                            // it was marked Deleted.
                            if (this.Files[j].UpdateStatus == Model.UpdateStatus.Deleted)
                            {//削除サインの消去
                                this.AddFileCountByDate(this.Files[j]);
                                AddFileTypeCountAndSize(Path.GetExtension(this.Files[j].FileName), 1, file.Length);
                                // sizeDifference gathers this scan's size change and is applied to
                                // the folder and its ancestors once, after the loop.
                                sizeDifference += file.Length;
                                // The restored file is counted at once, since newFileCount covers
                                // only files new to the list.
                                this.AddFolderFileCount(1);
                            }
                            else if (updatestatus.HasFlag(Model.FileUpdatedElement.Size))
                            {//サイズ差異
                                // A size change swaps the old size for the new one in the type
                                // totals, keeping that extension's count unchanged. For example,
                                // 100 bytes growing to 150 adds 50 to sizeDifference.
                                this.RemoveFileTypeCountAndSize(Path.GetExtension(this.Files[j].FileName), 1, this.Files[j].FileSize);
                                sizeDifference -= this.Files[j].FileSize;
                                AddFileTypeCountAndSize(Path.GetExtension(this.Files[j].FileName), 1, file.Length);
                                sizeDifference += file.Length;
                            }
                            // The new values are taken in, the size only where the totals above
                            // took it, and the date lists move with them.
                            this.RemoveFileCountByDate(this.Files[j]);
                            // Date records when this entry last changed.
                            this.Files[j].Date = DateTime.Now;
                            if (this.Files[j].UpdateStatus == Model.UpdateStatus.Deleted || updatestatus.HasFlag(Model.FileUpdatedElement.Size))
                                this.Files[j].FileSize = file.Length;
                            this.Files[j].Attributes = file.Attributes;
                            this.Files[j].CreationTime = file.CreationTime;
                            this.Files[j].LastAccessTime = file.LastAccessTime;
                            this.Files[j].LastWriteTime = file.LastWriteTime;
                            this.AddFileCountByDate(this.Files[j]);

                            this.Files[j].UpdateStatus = Model.UpdateStatus.Updated;
                            this.Files[j].UpdatedElements = updatestatus;
                            updated |= Model.UpdateStatus.Updated;
                        }
                        // Every matched name is removed, so whatever is left in itemlist after the
                        // loop is a new file.
                        itemlist.Remove(this.Files[j].FileName);
                    }
                    else
                    {
                        // The flag check makes this run once per disappearance. A file already
                        // marked Deleted is not subtracted from the totals again.
                        if (!this.Files[j].UpdateStatus.HasFlag(Model.UpdateStatus.Deleted))
                        {
                            this.Files[j].UpdateStatus = Model.UpdateStatus.Deleted;
                            updated |= Model.UpdateStatus.Deleted;

                            this.RemoveFileCountByDate(this.Files[j]);
                            this.RemoveFileTypeCountAndSize(Path.GetExtension(this.Files[j].FileName), 1, this.Files[j].FileSize);
                            sizeDifference -= this.Files[j].FileSize;
                            // The file count drops at once, at each level, so it matches the files
                            // that are still present.
                            this.AddFolderFileCount(-1);
                        }
                    }
                }

                foreach (var item in itemlist.Values)
                {
                    // As at the first scan, only files with at least one attribute bit in
                    // SearchFileType are recorded.
                    if ((item.Attributes & (FileAttributes)this.Parameter.SearchFileType) == 0) continue;
                    var f = new FileItemModel();

                    //パス長オーバーチェック
                    if (item.FullName.Length > 259)
                    {
                        // A full path longer than 259 characters is recorded as an error file, and
                        // the file is still added to Files below.
                        this.AddErrorFile(item);
                    }

                    f.Attributes = item.Attributes;
                    f.CreationTime = item.CreationTime;
                    f.LastAccessTime = item.LastAccessTime;
                    f.LastWriteTime = item.LastWriteTime;
                    f.FileSize = item.Length;
                    f.Date = DateTime.Now;
                    f.Folder = this;
                    f.UpdateStatus = Model.UpdateStatus.Added;
                    // A new file is hashed as at the first scan, so a later rescan can compare its
                    // content; one that cannot be read is kept without a hash.
                    if (this.Parameter.HashArgorithm != Model.HashMethod.NA)
                    {
                        try
                        {
                            f.HashValue = ComputeHashValue(item.FullName, algorithm);
                        }
                        catch (Exception ex)
                        {
                            Shared.Logging.WriteException(ex);
                        }
                    }
                    f.HashArgorithm = this.Parameter.HashArgorithm;
                    if (this.FileFolderNameMapper == null || !this.Parameter.AnonymizeFileName)
                    {
                        f.FileName = item.Name;
                    }
                    else
                    {//連番管理している場合
                        // The mapper's index minus one is formatted as eight digits. For example,
                        // index 42 gives "F00000041", and index 1 gives "F00000000".
                        f.FileName = $"F{this.FileFolderNameMapper.GetFileNameIndex(item.Name) - 1:D8}";
                    }

                    this.AddFileCountByDate(f);
                    this.AddFileTypeCountAndSize(item.Extension, 1, item.Length);
                    sizeDifference += item.Length;
                    newFileCount += 1;
                    this.Files.Add(f);
                    updated |= Model.UpdateStatus.Added;
                }

                // SizeInFolder grows by the net change, and AddFolderSize passes the same delta to
                // every ancestor. Only files new to the list are counted here, because restored
                // and deleted files were counted one by one in the loop.
                this.SizeInFolder += sizeDifference;
                this.AddFolderSize(sizeDifference);
                this.AddFolderFileCount(newFileCount);
                RaisePropertyChanged(nameof(Files));
            }
            else
            {
                // Full path: Files is emptied, but the totals are not cleared here. A node scanned
                // this way a second time adds onto its earlier totals.
                this.Files.Clear();
                foreach (var getfile in getfiles)
                {
                    if ((getfile.Attributes & (FileAttributes)this.Parameter.SearchFileType) != 0)
                    {
                        // Any failure for a single file, such as a file that cannot be opened for
                        // hashing, drops only that file, which is recorded as an error file. Its
                        // totals are not changed, but the folder is still marked Added.
                        try
                        {
                            // Nothing is added to the totals or to Files until the record is
                            // filled, so an exception here leaves the totals unchanged.
                            var f = new FileItemModel();

                            //パス長オーバーチェック
                            if (getfile.FullName.Length > 259)
                            {
                                // A path longer than 259 characters is recorded as an error file,
                                // and the file is still added. If hashing then fails, the same
                                // file is recorded a second time by the catch below.
                                this.AddErrorFile(getfile);
                            }

                            //Hashアルゴリズムの選択
                            if (this.Parameter.HashArgorithm != Model.HashMethod.NA)
                            {//ファイルフルネームで開くようにすることで、全ファイルを除く拡張長パス対応
                                // The hash is taken first, so a file that cannot be opened throws
                                // before any total or list changes.
                                f.HashValue = ComputeHashValue(getfile.FullName, algorithm);
                            }
                            f.HashArgorithm = this.Parameter.HashArgorithm;

                            f.Attributes = getfile.Attributes;
                            f.CreationTime = getfile.CreationTime;
                            f.LastAccessTime = getfile.LastAccessTime;
                            f.LastWriteTime = getfile.LastWriteTime;
                            f.FileSize = getfile.Length;
                            f.Date = DateTime.Now;
                            f.Folder = this;
                            if (this.FileFolderNameMapper == null || !this.Parameter.AnonymizeFileName)
                            {
                                f.FileName = getfile.Name;
                            }
                            else
                            {//連番管理している場合
                                f.FileName = $"F{this.FileFolderNameMapper.GetFileNameIndex(getfile.Name) - 1:D8}";
                            }

                            this.AddFileCountByDate(f);
                            this.AddFileTypeCountAndSize(getfile.Extension, 1, getfile.Length);
                            sizeDifference += getfile.Length;
                            newFileCount += 1;
                            this.Files.Add(f);
                        }
                        catch (Exception)
                        {
                            // Only the failing file is lost. The scan goes on with the next one.
                            this.AddErrorFile(getfile);
                        }
                        // Set for every file that passes the attribute filter, including one that
                        // failed.
                        updated |= Model.UpdateStatus.Added;
                    }
                }
                // Assigned, not added, because this path counts every file in the folder from
                // zero.
                this.SizeInFolder = sizeDifference;
                this.AddFolderSize(sizeDifference);
                this.AddFolderFileCount(newFileCount);
                RaisePropertyChanged(nameof(Files));
            }
            if (this.Parameter.HashArgorithm != Model.HashMethod.NA)
            {
                // Disposed only when the method is not NA. The algorithm is null when no method
                // was chosen.
                algorithm.Dispose();
            }
            return (updated);
        }

        /// <summary>
        /// Hashes a file's content as lower case hex with no dashes, the form kept in HashValue.
        /// </summary>
        private static string ComputeHashValue(string fullName, HashAlgorithm algorithm)
        {
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            using (var stream = new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //ハッシュ値算出　※SHA256CryptoServiceProvider ComputeHashは16進数小文字
                return BitConverter.ToString(algorithm.ComputeHash(stream)).ToLower().Replace("-", "");
            }
        }

        /// <summary>
        /// Numbers the tree depth first, with each counter passed by ref so numbering continues
        /// across calls. With folderid starting at 1, a root with children A and B, where A has a
        /// child C, gives root 1, A 2, B 3, C 4: siblings get consecutive IDs before any of their
        /// subtrees.
        /// </summary>
        public static void NumberingIDs(FolderNode node, ref long folderid, ref long fileid, ref long errorfileid, ref long creationid, ref long lastaccessid, ref long lastwriteid, ref long filetypeid)
        {
            // Only a node with ParentID 0 numbers itself, which in practice is the root. Every
            // other folder is numbered by its parent in the loop below.
            if (node.ParentID == 0)
            {
                node.ID = folderid;
                folderid++;
            }

            for (int i = 0; i < node.Files.Count; i++)
            {
                // Each record gets the next ID from its own counter and points back to its folder
                // through FolderID.
                node.Files[i].ID = fileid;
                node.Files[i].FolderID = node.ID;
                fileid++;
            }

            for (int i = 0; i < node.ErrorFiles.Count; i++)
            {
                node.ErrorFiles[i].ID = errorfileid;
                node.ErrorFiles[i].FolderID = node.ID;
                errorfileid++;
            }

            for (int i = 0; i < node.FilesByCreation.Count; i++)
            {
                // Values are in key order, so bucket IDs follow date order, and for the type list
                // below, extension order.
                node.FilesByCreation.Values[i].ID = creationid;
                node.FilesByCreation.Values[i].FolderID = node.ID;
                creationid++;
            }

            for (int i = 0; i < node.FilesByLastAccess.Count; i++)
            {
                node.FilesByLastAccess.Values[i].ID = lastaccessid;
                node.FilesByLastAccess.Values[i].FolderID = node.ID;
                lastaccessid++;
            }

            for (int i = 0; i < node.FilesByLastWrite.Count; i++)
            {
                node.FilesByLastWrite.Values[i].ID = lastwriteid;
                node.FilesByLastWrite.Values[i].FolderID = node.ID;
                lastwriteid++;
            }

            for (int i = 0; i < node.FileTypeList.Count; i++)
            {
                node.FileTypeList.Values[i].ID = filetypeid;
                node.FileTypeList.Values[i].FolderID = node.ID;
                filetypeid++;
            }

            // All children are numbered before any recursion, which keeps siblings on consecutive
            // IDs and sets each child's ParentID to its parent's final ID.
            for (int i = 0; i < node.Children.Count; i++)
            {
                node.Children[i].ParentID = node.ID;
                node.Children[i].ID = folderid;
                folderid++;
            }

            for (int i = 0; i < node.Children.Count; i++)
            {
                // Each child's ParentID is now set, so the child skips self-numbering and goes on
                // to number its own records and children.
                NumberingIDs(node.Children[i], ref folderid, ref fileid, ref errorfileid, ref creationid, ref lastaccessid, ref lastwriteid, ref filetypeid);
            }
        }
    }

    /// <summary>
    /// Ordinal comparison: case-sensitive and by character code, so "B" sorts before "a".
    /// </summary>
    public class AscendingComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, StringComparison.Ordinal);
        }
    }

    public class Define
    {
        /// <summary>
        /// Fixed count of 32, shared through a static read-only field.
        /// </summary>
        public static readonly int MaxThreadCount = 32;
    }
}
