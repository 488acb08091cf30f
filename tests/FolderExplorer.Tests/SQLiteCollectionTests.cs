using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shared;
using Shared.Data;
using Shared.Data.SQLite;
using Xunit;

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
    }
}
