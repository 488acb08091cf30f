using System;
using System.Collections.Generic;
using System.Extension;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls.Extension;
using FolderExplorer.Model;
using Newtonsoft.Json;
using Xunit;

namespace FolderExplorer.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ExtensionDescriptionComesFromTheShippedList()
        {
            Assert.Equal("テキスト ドキュメント", FileExtensions.GetApplicationName(".TXT"));
            Assert.Equal("テキスト ドキュメント", FileExtensions.GetApplicationName(".txt"));
        }

        [Fact]
        public void CompareFolderElementsFlagsWhatDiffers()
        {
            var path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                var folder = new FolderItemModel
                {
                    ParentID = 1,
                    FolderName = path.Name,
                    Attributes = path.Attributes,
                    CreationTime = path.CreationTime,
                    LastAccessTime = path.LastAccessTime,
                    LastWriteTime = path.LastWriteTime,
                };
                Assert.Equal((FolderUpdateElement)0, folder.CompareFolderElements(path));

                folder.LastWriteTime = path.LastWriteTime.AddSeconds(-1);
                folder.Attributes |= FileAttributes.Hidden;
                folder.FolderName = "renamed";
                Assert.Equal(FolderUpdateElement.LastWriteTime | FolderUpdateElement.Attributes | FolderUpdateElement.Name,
                    folder.CompareFolderElements(path));
            }
            finally
            {
                path.Delete();
            }
        }

        [Fact]
        public void ColumnWidthsReadBackAsSaved()
        {
            var widths = new List<ColumnWidthUnitType> { new ColumnWidthUnitType { Name = "File", Width = 300 } };
            var loaded = widths.Serialize().Deserialize<List<ColumnWidthUnitType>>();
            Assert.Equal(("File", 300d), (loaded.Single().Name, loaded.Single().Width));
        }

        [Fact]
        public void OptionsFileReadsBackWhatWasSaved()
        {
            var file = Path.GetTempFileName();
            try
            {
                var options = new OptionModel
                {
                    ThreadCount = 7,
                    AnonymizeFileName = true,
                    SearchFileType = SearchFileType.Hidden,
                    CompareElements = CompareElement.Size,
                    HashArgorithm = HashMethod.SHA256,
                };
                options.SaveEx(file);

                var loaded = (OptionModel)ObjectExtension.Load(file);
                Assert.Equal(7, loaded.ThreadCount);
                Assert.True(loaded.AnonymizeFileName);
                Assert.False(loaded.AnonymizeFolderName);
                Assert.Equal(SearchFileType.Hidden, loaded.SearchFileType);
                Assert.Equal(CompareElement.Size, loaded.CompareElements);
                Assert.Equal(HashMethod.SHA256, loaded.HashArgorithm);

                // A type from outside the program named in the file is not created.
                File.WriteAllText(file, "{\"$type\": \"System.Text.StringBuilder, System.Private.CoreLib\"}", Encoding.Unicode);
                Assert.Throws<JsonSerializationException>(() => ObjectExtension.Load(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
