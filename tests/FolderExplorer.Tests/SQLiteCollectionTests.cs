using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Shared;
using Shared.Data;
using Shared.Data.SQLite;
using Xunit;

// SqlHelper's schema cache is not built for two threads at once, as in the program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FolderExplorer.Tests
{
    [Table(Name = "Item")]
    public class Item : BindableObject
    {
        private string _name;

        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        [Column(Name = "Name", DbType = "nvarchar(64)")]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged();
            }
        }
    }

    public class SQLiteCollectionTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fed");

        public void Dispose()
        {
            File.Delete(file);
        }

        private SQLiteCollection<Item> Create()
        {
            var collection = new SQLiteCollection<Item>();
            Assert.False(collection.OpenDatabase(file));
            collection.CreateTable();
            Assert.True(collection.IsTableExist());
            return collection;
        }

        [Fact]
        public void SavedRowsReadBackAfterReopen()
        {
            using (var collection = Create())
            {
                collection.AddRange(new[] { new Item { Name = "a" }, new Item { Name = "b" } });
                var edited = new Item { Name = "c" };
                collection.Add(edited);
                Assert.Equal(3, edited.ID);
                edited.Name = "c2";
                collection.Commit();
            }

            using (var collection = new SQLiteCollection<Item>())
            {
                Assert.True(collection.OpenDatabase(file));
                Assert.Equal(3, collection.Count);
                Assert.Equal(new[] { "a", "b", "c2" }, collection.Select(x => x.Name));
                var page = new List<Item>();
                Assert.Equal(2, collection.CopyTo(page, 2, 5));
                Assert.Equal(new long[] { 2, 3 }, page.Select(x => x.ID));
            }
        }

        [Fact]
        public void AddRangeReportsEachAddedItem()
        {
            using (var collection = Create())
            {
                NotifyCollectionChangedEventArgs args = null;
                collection.CollectionChanged += (sender, e) => args = e;
                collection.AddRange(new[] { "a", "b" }.Select(x => new Item { Name = x }));
                Assert.Equal(new[] { "a", "b" }, args.NewItems.Cast<Item>().Select(x => x.Name));
            }
        }

        [Fact]
        public void ReopensAfterDisposeWhileAnotherTypeKeepsTheFile()
        {
            using (var other = new SQLiteCollection<Stamp>())
            {
                other.OpenDatabase(file);
                using (var collection = Create())
                {
                    collection.Add(new Item { Name = "a" });
                }
                using (var collection = new SQLiteCollection<Item>())
                {
                    Assert.True(collection.OpenDatabase(file));
                    Assert.Single(collection);
                }
            }
        }

        [Fact]
        public void EditedItemComesBackByPositionBeforeCommit()
        {
            using (var collection = Create())
            {
                collection.AddRange(new[] { new Item { Name = "a" }, new Item { Name = "b" } });
                var second = (Item)collection[1];
                second.Name = "b2";
                Assert.Same(second, collection[1]);
                Assert.Equal("a", ((Item)collection[0]).Name);
            }
        }

        [Fact]
        public void RemoveDeletesTheItemsRow()
        {
            using (var collection = Create())
            {
                collection.AddRange(new[] { new Item { Name = "a" }, new Item { Name = "b" } });
                Assert.True(collection.Remove(new Item { ID = 1 }));
                Assert.Equal(new[] { "b" }, collection.Select(x => x.Name));
            }
        }

        [Fact]
        public void RemoveAtReportsTheRemovedItem()
        {
            using (var collection = Create())
            {
                collection.AddRange(new[] { new Item { Name = "a" }, new Item { Name = "b" } });
                NotifyCollectionChangedEventArgs args = null;
                collection.CollectionChanged += (sender, e) => args = e;
                collection.RemoveAt(1);
                Assert.Equal("b", ((Item)args.OldItems[0]).Name);
                Assert.Equal(1, args.OldStartingIndex);
                Assert.Equal(new[] { "a" }, collection.Select(x => x.Name));
            }
        }
    }
}
