/*
 * Copies the selected items of a ListBox, as their ToString text, either into a new Excel workbook
 * or onto the clipboard as lines.
 */
using ClosedXML.Excel;
using Newtonsoft.Json;
using System.Text;


namespace System.Windows.Controls.Extension
{
    public static class ListBoxExtension
    {
        /// <summary>
        /// Each selected item takes one row of column A, from row 1 down, in a single new sheet
        /// that is saved to filename.
        /// </summary>
        public static void ExportToExcelFile(this ListBox list, string filename, string sheetname)
        {
            using (var wb = new XLWorkbook(XLEventTracking.Disabled))
            {
                int row;
                var ws = wb.Worksheets.Add(sheetname);
                row = 1;

                foreach (var value in list.SelectedItems)
                {
                    ws.Cell(row, 1).Value = value.ToString();
                    row++;
                }
                wb.SaveAs(filename);
            }
        }
        public static void CopyToClipboard(this ListBox list)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var value in list.SelectedItems)
            {
                // Every item, the last one included, is followed by a line break.
                builder.AppendLine(value.ToString());
            }
            Clipboard.SetText(builder.ToString());
        }
    }
}
