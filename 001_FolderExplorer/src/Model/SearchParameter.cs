/*
 * Builds the parameter set for one search run. It reuses OptionModel's properties and adds
 * ClusterSize. The constructor runs after the base field initializers and replaces several of
 * those defaults. The SetParameters overloads then copy user options or another run's parameters
 * over the top.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;

namespace FolderExplorer.Model
{
    public class SearchParameter : OptionModel
    {
        public SearchParameter()
        {
            // These assignments run after OptionModel's initializers. They replace its defaults:
            // no hash method, and only four search types instead of eleven.
            this.ClusterSize = 0;
            this.ThreadCount = 3;
            this.HashArgorithm = HashMethod.NA;
            this.AnonymizeFileName = false;
            this.AnonymizeFolderName = false;
            this.SearchFileType = SearchFileType.Hidden |
                                  SearchFileType.System |
                                  SearchFileType.Archive |
                                  SearchFileType.ReadOnly;
            this.SearchFolderType = SearchFolderType.Hidden |
                                    SearchFolderType.System |
                                    SearchFolderType.Archive |
                                    SearchFolderType.ReadOnly;

            this.CompareElements = CompareElement.Attributes
                                 | CompareElement.CreationTime
                                 | CompareElement.LastWriteTime
                                 | CompareElement.Size
                                 | CompareElement.Hash;
        }

        /// <summary>
        /// Copies the seven option values but leaves ClusterSize as it is. A SearchParameter passed
        /// through a variable typed OptionModel binds to this overload at compile time, so its
        /// ClusterSize is not copied.
        /// </summary>
        public void SetParameters(OptionModel options)
        {
            this.ThreadCount = options.ThreadCount;
            this.HashArgorithm = options.HashArgorithm;
            this.AnonymizeFileName = options.AnonymizeFileName;
            this.AnonymizeFolderName = options.AnonymizeFolderName;
            this.CompareElements = options.CompareElements;
            this.SearchFileType = options.SearchFileType;
            this.SearchFolderType = options.SearchFolderType;
        }

         /// <summary>
         /// Copies the same seven values as the other overload, plus ClusterSize.
         /// </summary>
         public void SetParameters(SearchParameter options)
        {
            this.ThreadCount = options.ThreadCount;
            this.HashArgorithm = options.HashArgorithm;
            this.AnonymizeFileName = options.AnonymizeFileName;
            this.AnonymizeFolderName = options.AnonymizeFolderName;
            this.CompareElements = options.CompareElements;
            this.SearchFileType = options.SearchFileType;
            this.SearchFolderType = options.SearchFolderType;

            this.ClusterSize = options.ClusterSize;
        }

        /// <summary>
        /// A plain auto-property that raises no PropertyChanged. It is 0 until
        /// SetParameters(SearchParameter) or a direct assignment sets it.
        /// </summary>
        public int ClusterSize { get; set; }
    }
}
