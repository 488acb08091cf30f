/*
 * Extends WPF DataGrid with four jobs: saving and restoring column widths, saving and restoring
 * column visibility and order (both as DataContract XML), exporting grid contents to an Excel
 * workbook or the clipboard, and building columns from properties marked with
 * DataGridExtensionAttribute. Each import accepts either a file path or the XML text itself.
 * Imports apply saved entries to grid.Columns by position, so the grid needs the same columns in
 * the same order as at export. Imports swallow every error, leaving unapplied columns as they
 * were.
 */
using ClosedXML.Excel;
using Shared.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Extension;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace System.Windows.Controls.Extension
{
    /// <summary>
    /// データグリッドの拡張メソッド
    /// </summary>
    public static class DataGridExtension
    {
        /// <summary>
        /// カラム幅情報のエクスポート
        /// </summary>
        /// <param name="grid"></param>
        public static string ExportColumnsWidth(this DataGrid grid)
        {
            // Records one entry per column in Columns order, not display order, using the rendered
            // ActualWidth. Every column needs a Header, since a null header throws here. Returns
            // null if serialization fails.
            //列幅を記憶する
            List<ColumnWidthUnitType> cols = new List<ColumnWidthUnitType>();
            foreach (var col in grid.Columns)
            {
                cols.Add(new ColumnWidthUnitType { Width = col.ActualWidth, Name = col.Header.ToString() });
            }

            return cols.Serialize();
        }
        /// <summary>
        /// Writes UTF-16 (Encoding.Unicode) and overwrites any existing file, matching what
        /// ImportColumnsWidth reads from a path. If serialization failed, xml is null and the file
        /// is left empty.
        /// </summary>
        public static void ExportColumnsWidth(this DataGrid grid, string file)
        {
            var xml = ExportColumnsWidth(grid);

            StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Unicode);
            sw.Write(xml);
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// カラム幅情報のインポート
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="columns"></param>
        public static void ImportColumnsWidth(this DataGrid grid, string columns)
        {
            List<ColumnWidthUnitType> cols = new List<ColumnWidthUnitType>();

            // The argument is taken as a path when such a file exists, otherwise as XML text. A
            // file is read as UTF-16 to match the export.
            if (File.Exists(columns))
            {
                StreamReader sr = new StreamReader(columns, System.Text.Encoding.Unicode);
                columns = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            
            try
            {
                // Widths apply by position up to the shorter list, so 5 saved entries and 7
                // columns change only columns 0 to 4. Saved names are not consulted. Each double
                // becomes a fixed pixel width, replacing Auto or star sizing.
                cols = columns.Deserialize<List<ColumnWidthUnitType>>();
                for (int i = 0; i < Math.Min(cols.Count, grid.Columns.Count); i++)
                {
                    grid.Columns[i].Width = cols[i].Width;
                }
            }
            catch { }
        }

        /// <summary>
        /// カラムコンフィグのエクスポート
        /// </summary>
        /// <param name="grid"></param>
        public static string ExportColumnsConfig(this DataGrid grid)
        {
            List<ColumnHeaderItem> cols = new List<ColumnHeaderItem>();
            foreach (DataGridColumn col in grid.Columns)
            {
                // Collapsed columns are recorded as not enabled, the same as Hidden.
                cols.Add(new ColumnHeaderItem { IsEnabled = col.Visibility == Visibility.Visible, Title = col.Header.ToString(), DisplayIndex = col.DisplayIndex });
            }

            return cols.Serialize();
        }

        /// <summary>
        /// カラムコンフィグのエクスポート
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="file"></param>
        public static void ExportColumnsConfig(this DataGrid grid, string file)
        {
            var xml = ExportColumnsConfig(grid);

            StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Unicode);
            sw.Write(xml);
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// カラムコンフィグのインポート
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="columns"></param>
        public static void ImportColumnsConfig(this DataGrid grid, string columns)
        {
            List<ColumnHeaderItem> list = new List<ColumnHeaderItem>();

            // Same path-or-text handling and UTF-16 reading as ImportColumnsWidth.
            if (File.Exists(columns))
            {
                StreamReader sr = new StreamReader(columns, System.Text.Encoding.Unicode);
                columns = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
           
            try
            {
                list = columns.Deserialize<List<ColumnHeaderItem>>();
                // Unlike widths, the config is applied only when the saved count equals the
                // current column count; otherwise nothing changes.
                if (grid.Columns.Count == list.Count)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Disabled columns come back Hidden, not Collapsed, so they still take
                        // space.
                        grid.Columns[i].Visibility = list[i].IsEnabled ? Visibility.Visible : Visibility.Hidden;
                        // An out-of-range DisplayIndex throws, and the catch stops the remaining
                        // entries.
                        grid.Columns[i].DisplayIndex = list[i].DisplayIndex;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// データグリッドをエクセルファイルに
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="filename"></param>
        /// <param name="sheetname"></param>
        public static void ExportToExcelFile(this DataGrid grid, string filename, string sheetname, bool IsAll = true)
        {
            // Works through the clipboard: the grid's tab-separated copy is read back, so whatever
            // the clipboard held is replaced. The grid stays in IncludeHeader mode afterwards, and
            // the first row written is the header.
            grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;

            // With IsAll false, only the current selection is copied and exported.
            if (IsAll) grid.SelectAll();
            ApplicationCommands.Copy.Execute(null, grid);
            // If the copy left no Unicode text on the clipboard, text is null and the Split below
            // throws.
            string text = (string)Clipboard.GetData(DataFormats.UnicodeText);
            string[] data = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            
            using (var workbook = new XLWorkbook(XLEventTracking.Disabled))
            {
                var worksheet = workbook.Worksheets.Add(sheetname);
                // ClosedXML rows and columns are 1-based, hence rowIndex starting at 1 and column
                // i + 1.
                int rowIndex = 1;

                foreach (string row in data)
                {
                    string[] cells = row.Split('\t');
                    for (int i = 0; i < cells.Length; i++)
                    {
                        long num;
                        // Whole numbers that fit in a long are stored as numbers. Anything else,
                        // such as 1.5 or 1,000, stays text.
                        if (long.TryParse(cells[i], out num))
                        {
                            worksheet.Cell(rowIndex, i + 1).Value = num;
                        }
                        else
                        {
                            worksheet.Cell(rowIndex, i + 1).Value = cells[i];
                        }
                    }
                    rowIndex++;
                }

                workbook.SaveAs(filename);
            }

            // Clears everything selected, so a selection made before the export is lost too.
            if (IsAll) grid.SelectedItems.Clear();
        }
        
        /// <summary>
        /// クリップボードにコピーします。
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="IsAll"></param>
        public static void CopyToClipboard(this DataGrid grid, bool IsAll = true)
        {
            // As in ExportToExcelFile, the grid stays in IncludeHeader mode, and with IsAll the
            // selection is cleared afterwards.
            grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            if (IsAll) grid.SelectAll();
            ApplicationCommands.Copy.Execute(null, grid);
            if (IsAll) grid.SelectedItems.Clear();
        }
        
        /// <summary>
        /// 自動的にデータグリッドの列を作成する
        /// </summary>
        /// <param name="type">バインドするデータの型</param>
        public static void SetColumns(this DataGrid grid, Type type)
        {
            // Non-public properties are listed too, but GetProperty below finds public ones only.
            // For a non-public property, pinfo is null, GetCustomAttribute throws, and the catch
            // skips it.
            MemberInfo[] MyMemberInfo = type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            #region メンバー配列を列挙して DataGridColumn を追加していく
            // Columns are appended in the order reflection returns members, which is not
            // guaranteed. The attribute's DisplayIndex is how a position is fixed.
            foreach (var info in MyMemberInfo)
            {
                if (info.MemberType == MemberTypes.Property)
                {
                    if (((PropertyInfo)info).CanRead)
                    {
                        try
                        {

                            Binding colBinding = null;
                            PropertyInfo pinfo = type.GetProperty(info.Name);
                            string strHeader = null;
                            string strFormat = null;
                            DataGridLength gridWidth;
                            var visibility = Visibility.Visible; //初期値は表示
                            DisplayNameAttribute dn = DisplayNameAttribute.GetCustomAttribute(pinfo, typeof(DisplayNameAttribute)) as DisplayNameAttribute;
                            DataGridExtensionAttribute ge = DataGridExtensionAttribute.GetCustomAttribute(pinfo, typeof(DataGridExtensionAttribute)) as DataGridExtensionAttribute;

                            // Only properties carrying DataGridExtensionAttribute become columns.
                            // IsHidden drops the property entirely, whereas IsVisible false still
                            // adds a Hidden column.
                            if (ge == null) continue;
                            if (ge != null && ge.IsHidden) continue;

                            // Header priority is HeaderJpn when the UI culture is exactly ja-JP,
                            // then Header, then DisplayName. With none set, the column's Header
                            // stays null.
                            if (Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP" && !string.IsNullOrEmpty(ge?.HeaderJpn))
                            {
                                strHeader = ge?.HeaderJpn;
                            }
                            else if (!string.IsNullOrEmpty(ge?.Header))
                            {
                                strHeader = ge?.Header;
                            }
                            else if (!string.IsNullOrEmpty(dn?.DisplayName))
                            {
                                strHeader = dn.DisplayName;
                            }
                            if (ge != null)
                            {
                                // Width is in pixels, and an unset Width passes 0.
                                gridWidth = new DataGridLength(ge.Width); //列情報から決めます。
                            }
                            else
                            {
                                gridWidth = DataGridLength.Auto;
                            }
                            if (ge != null)
                            {
                                strFormat = ge.Format;
                                if (!ge.IsVisible) { visibility = Visibility.Hidden; } //DataGridExtensionのIsVisibleがFalseの場合は、非表示を指示する
                            }
                            
                            // One-way binding on the property name, so edits in the grid never
                            // write back to the item.
                            colBinding = new Binding(info.Name);   //プロパティ名からBindingを作成
                            colBinding.Mode = BindingMode.OneWay;  //Modeの指定
                            colBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; //値更新タイミングの指定
                            if (!string.IsNullOrWhiteSpace(strFormat)) colBinding.StringFormat = strFormat;

                            // The column kind depends on the exact property type. bool gives a
                            // check box; int, long, double and their nullable forms give
                            // right-aligned numbers or a progress bar. SolidColorBrush paints the
                            // cell background, BitmapImage shows an image, and anything else is
                            // text. Types such as decimal, float or bool? fall to the text branch.
                            if (pinfo.PropertyType == typeof(bool))
                            {
                                // The attribute's Width is not applied to this column.
                                grid.Columns.Add(new DataGridCheckBoxColumn
                                {
                                    Header = strHeader,
                                    Visibility = visibility,
                                    Binding = colBinding,
                                });
                            }
                            else if (pinfo.PropertyType == typeof(int) || pinfo.PropertyType == typeof(int?) || pinfo.PropertyType == typeof(long) || pinfo.PropertyType == typeof(long?) || pinfo.PropertyType == typeof(double) || pinfo.PropertyType == typeof(double?))
                            {
                                // Only ge.Type equal to typeof(ProgressBar) selects the bar
                                // template; any other value gives a right-aligned text column.
                                if (ge.Type == typeof(ProgressBar))
                                {
                                    //ProgressBarの作成
                                    FrameworkElementFactory progressItem = new FrameworkElementFactory(typeof(ProgressBar));
                                    // One Binding object feeds both the bar's Value and the
                                    // overlaid TextBlock. The StringFormat set on it below changes
                                    // only the text, because WPF ignores StringFormat for a
                                    // non-string target such as Value.
                                    progressItem.SetValue(RangeBase.ValueProperty, colBinding);
                                    // A value of 50 fills half the bar; values above 100 are
                                    // coerced to a full bar.
                                    progressItem.SetValue(RangeBase.MaximumProperty, 100.0); //最大値は100固定とします。
                                    progressItem.SetValue(FrameworkElement.HeightProperty, 15.0);
                                    progressItem.SetValue(ProgressBar.ForegroundProperty, Brushes.LightSeaGreen);

                                    //ProgressBarに表示する内容
                                    FrameworkElementFactory contentElement = new FrameworkElementFactory(typeof(TextBlock));
                                    contentElement.SetValue(FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Right);
                                    contentElement.SetValue(TextBlock.TextProperty, colBinding);

                                    //上記に重ねて表示
                                    FrameworkElementFactory gridItem = new FrameworkElementFactory(typeof(System.Windows.Controls.Grid));
                                    gridItem.AppendChild(progressItem);
                                    gridItem.AppendChild(contentElement);
                                    DataTemplate datatemplate = new DataTemplate(typeof(DataGridTemplateColumn));
                                    datatemplate.VisualTree = gridItem;

                                    // Without Format, numbers get thousands separators and no
                                    // decimals, so 12345.6 shows as 12,346 under the default en-US
                                    // binding culture.
                                    if (string.IsNullOrWhiteSpace(ge.Format)) colBinding.StringFormat = "{0:#,0}"; else colBinding.StringFormat = ge.Format;
                                    var progressColumn = new DataGridTemplateColumn
                                    {
                                        Header = strHeader,
                                        Width = gridWidth,
                                        Visibility = visibility,
                                    };
                                    // A template column has no bound path, so it sorts by header
                                    // click only when SortingPath names a property.
                                    if (!string.IsNullOrWhiteSpace(ge.SortingPath)) progressColumn.SortMemberPath = ge.SortingPath;
                                    progressColumn.CellTemplate = datatemplate;
                                    grid.Columns.Add(progressColumn);
                                }
                                else
                                {
                                    Style styleHorizontalRight = new Style(typeof(DataGridCell));
                                    styleHorizontalRight.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Right));

                                    if (string.IsNullOrWhiteSpace(ge.Format)) colBinding.StringFormat = "{0:#,0}"; else colBinding.StringFormat = ge.Format;
                                    grid.Columns.Add(new DataGridTextColumn
                                    {
                                        Header = strHeader,
                                        Binding = colBinding,
                                        Width = gridWidth,
                                        Visibility = visibility,
                                        CellStyle = styleHorizontalRight,
                                    });
                                }
                            }
                            else if (pinfo.PropertyType == typeof(System.Windows.Media.SolidColorBrush))
                            {
                                Style styleBrush = new Style(typeof(DataGridCell));
                                // The brush is bound to the cell's Background through a style
                                // setter, so the column shows only color and has no text or
                                // template.
                                styleBrush.Setters.Add(new Setter(DataGridCell.BackgroundProperty, colBinding));
                                grid.Columns.Add(new DataGridTemplateColumn
                                {
                                    Header = strHeader,
                                    Width = gridWidth,
                                    CellStyle = styleBrush,
                                    Visibility = visibility,
                                });
                            }
                            else if (pinfo.PropertyType == typeof(BitmapImage))
                            {
                                FrameworkElementFactory ImageElement = new FrameworkElementFactory(typeof(System.Windows.Controls.Image));
                                ImageElement.Name = strHeader;
                                // The image width comes from the attribute's Width, while the
                                // column itself gets no Width or Visibility from the attribute.
                                ImageElement.SetValue(FrameworkElement.WidthProperty, gridWidth.Value);
                                ImageElement.SetValue(System.Windows.Controls.Image.SourceProperty, colBinding);
                                DataTemplate datatemplate = new DataTemplate(typeof(DataGridTemplateColumn));
                                datatemplate.VisualTree = ImageElement;
                                grid.Columns.Add(new DataGridTemplateColumn
                                {
                                    CellTemplate = datatemplate,
                                    Header = strHeader,
                                });
                            }

                            else
                            {
                                grid.Columns.Add(new DataGridTextColumn
                                {
                                    Header = strHeader,
                                    Binding = colBinding,
                                    Width = gridWidth,
                                    Visibility = visibility,
                                });
                            }

                            #region DisplayIndexの記録
                            // The attribute's DisplayIndex is 1-based with 0 meaning unset, so 3
                            // puts the new column at display position 2. It is applied as each
                            // column is added, so an index past the columns added so far throws.
                            // The column then stays at its default position.
                            if (ge.DisplayIndex > 0)
                            {
                                grid.Columns[grid.Columns.Count - 1].DisplayIndex = ge.DisplayIndex - 1;
                            }
                            #endregion

                        }
                        catch { }
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 表示列の設定情報
    /// </summary>
    public class DataGridExtensionAttribute : Attribute
    {
        public double Width { get; set; }
        public string Header { get; set; }
        public string HeaderJpn { get; set; }
        public string Format { get; set; }
        /// <summary>
        /// Defaults give a visible, included column when the attribute sets nothing else.
        /// </summary>
        private bool _isvisible = true;
        private bool _ishidden = false;
        /// <summary>
        /// SetColumns acts only on typeof(ProgressBar), and only for numeric properties.
        /// </summary>
        public Type Type { get; set; }
        /// <summary>
        /// A 1-based display position; 0 keeps the position from member order.
        /// </summary>
        public int DisplayIndex { get; set; }
        /// <summary>
        /// Used as SortMemberPath for progress bar columns only.
        /// </summary>
        public string SortingPath { get; set; }
        public bool IsVisible
        {
            get { return _isvisible; }
            set { _isvisible = value; }
        }
        public bool IsHidden
        {
            get { return _ishidden; }
            set { _ishidden = value; }
        }
    }
}
