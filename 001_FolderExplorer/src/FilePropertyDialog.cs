/*
 * Shows one FileItemModel's properties by binding it as the window's DataContext. The OK button
 * and the Escape key both just close the window.
 */
using System.Windows;
using System.Windows.Input;

using FolderExplorer.Model;

namespace FolderExplorer
{
    /// <summary>
    /// FilePropertyDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class FilePropertyDialog : Window
    {
        public FilePropertyDialog(FileItemModel file)
        {
            InitializeComponent();
            this.DataContext = file;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }
    }
}
