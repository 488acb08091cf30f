/*
 * Keeps error entries in the FileErrorList table with exactly the members inherited from
 * FileItemModel.
 */
using Shared.Data;

namespace FolderExplorer.Model
{
    [Table(Name = "FileErrorList")]
    public class FileErrorItemModel : FileItemModel
    {
        public FileErrorItemModel()
        {
        }
    }
}
