/*
 * Creates the main window at startup and shows it, first turning any command-line arguments into a
 * CommandParameter for it. Slash options are read by their second character and are
 * case-sensitive: /F takes a path to search, /D a path to save data to, /O a path to open, and /A
 * takes no value and only keeps the window active. Any other argument is taken as a data file to
 * open.
 */
using System.Windows;

namespace FolderExplorer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var mainWindow = new MainWindow();
            // With no arguments the window's Parameter is never assigned.
            if (e.Args.Length > 0)
            {
                var parameter = new CommandParameter();

                for (int i = 0; i < e.Args.Length; i++)
                {
                    var argument = e.Args[i];
                    if (string.IsNullOrWhiteSpace(argument)) continue;
                    if (argument[0] == '/')
                    {
                        // A bare "/" or a value-taking option with nothing after it stops parsing,
                        // and the settings made so far are kept.
                        if (argument.Length < 2 || (argument[1] != 'A' && i + 1 >= e.Args.Length)) break;
                        // An unknown letter consumes nothing, so its next argument is read as a
                        // bare path; for example, "/X a.db" opens a.db.
                        switch (argument[1])
                        {
                            case 'F':
                                i++;
                                parameter.SearchPath = e.Args[i];
                                parameter.IsKeepActive = true;
                                break;
                            case 'D':
                                i++;
                                parameter.SaveDataPath = e.Args[i];
                                break;
                            case 'O':
                                i++;
                                parameter.OpenDataPath = e.Args[i];
                                parameter.IsKeepActive = true;
                                break;
                            case 'A':
                                parameter.IsKeepActive = true;
                                break;
                        }
                    }
                    else
                    {
                        // A later bare argument or /O replaces an earlier one, so the last one
                        // wins.
                        parameter.OpenDataPath = e.Args[i];
                        parameter.IsKeepActive = true;
                    }
                }

                mainWindow.Parameter = parameter;
            }
            mainWindow.Show();
        }
    }
}
