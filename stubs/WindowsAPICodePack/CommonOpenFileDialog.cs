// Stand-in for the Windows API Code Pack's common file dialog, which NuGet does not serve.
// It holds only the members FolderExplorer and Shared call, and hands the work on to WPF's own
// Microsoft.Win32.OpenFolderDialog (folder picker) or OpenFileDialog.
using System;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }
        public string InitialDirectory { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool RestoreDirectory { get; set; }
        public string Title { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            bool? result;
            if (IsFolderPicker)
            {
                var dialog = new OpenFolderDialog { InitialDirectory = InitialDirectory, Title = Title };
                result = dialog.ShowDialog();
                FileName = dialog.FolderName;
            }
            else
            {
                var dialog = new OpenFileDialog
                {
                    InitialDirectory = InitialDirectory,
                    Title = Title,
                    CheckPathExists = EnsurePathExists,
                    RestoreDirectory = RestoreDirectory,
                };
                result = dialog.ShowDialog();
                FileName = dialog.FileName;
            }
            return result == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
        }
    }
}
