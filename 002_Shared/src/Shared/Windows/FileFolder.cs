/*
 * Wraps three modal Windows dialogs as static helpers, each returning the chosen path, or null
 * when the user cancels: a folder picker from the Windows API Code Pack, and open and save file
 * dialogs from Microsoft.Win32.
 */
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.IO;

namespace Shared.Windows
{
    public static class FileFolder
    {
        public static string SelectFolder(string targetpath, string title)
        {
            // The using block disposes the dialog only after FileName has been read.
            using (var dialog = new CommonOpenFileDialog { IsFolderPicker = true })
            {
                dialog.InitialDirectory = targetpath;
                dialog.EnsurePathExists = true;
                dialog.RestoreDirectory = false;
                dialog.Title = title;
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    return dialog.FileName;
                return null;
            }
        }

        public static string OpenFile(string targetfile, string title, string extension, string filter, bool fFileExist)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            // With no target file, the dialog keeps its default starting folder.
            if (!string.IsNullOrWhiteSpace(targetfile))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(targetfile);
            }
            if (string.IsNullOrWhiteSpace(filter))
                filter = "All files | *.*";
            dialog.FileName = targetfile;
            dialog.CheckFileExists = fFileExist;
            dialog.CheckPathExists = true;
            dialog.Title = title;
            dialog.DefaultExt = extension;
            dialog.Filter = filter;
            dialog.Multiselect = false;
            dialog.RestoreDirectory = false;
            // ShowDialog returns a nullable bool, which the cast turns into a plain choice.
            if ((bool)dialog.ShowDialog())
                return dialog.FileName;
            return null;
        }

        public static string SaveFile(string title, string extension, string filter)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = filter;
            dlg.DefaultExt = extension;
            dlg.Title = title;
            // AddExtension appends DefaultExt when the user types a name without one.
            dlg.AddExtension = true;
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = true;
            // Unlike the other two helpers, this one restores the previous current directory after
            // closing.
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = 0;
            dlg.OverwritePrompt = true;

            if ((bool)dlg.ShowDialog())
                return dlg.FileName;
            return null;
        }
    }
}
