/*
 * Lets the user choose which columns of a DataGrid are shown. The constructor copies each column's
 * visibility, header text and display index into a ColumnHeaderItem list, in column order. It
 * binds that list to the list box and places the window near the mouse. OK writes each entry's
 * IsEnabled back to the column at the same index, and Cancel leaves the grid untouched.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;
using Shared.Extension;
using System.Collections;
using System.Windows.Input;

namespace Shared.Dialog
{
	/// <summary>
	/// ColumnChooserDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class ColumnChooserDialog : Window
	{
		DataGrid dataGrid;
		List<ColumnHeaderItem> listColumns;

		public ColumnChooserDialog(Window owner, DataGrid grid)
		{
			dataGrid = grid;
			this.InitializeComponent();
			listColumns = new List<ColumnHeaderItem>();

			foreach (var col in dataGrid.Columns)
			{
				listColumns.Add(new ColumnHeaderItem() { IsEnabled = col.Visibility == Visibility.Visible, Title = col?.Header?.ToString(), DisplayIndex = col.DisplayIndex });
			}
			Owner = owner;
			Point clickPoint = Mouse.GetPosition(owner);
			// The window sits one window width right of the cursor and half its height below it.
			// For example, a click at (100,50) with a 200x100 window gives Left 300 and Top 100.
			this.Left = clickPoint.X + this.Width;
			this.Top = clickPoint.Y + this.Height / 2;
			ItemsSource = listColumns;
		}

		private IEnumerable<ColumnHeaderItem> items;

		public IEnumerable<ColumnHeaderItem> ItemsSource
		{
			get { return items; }
			set
			{
				items = value;
				// The list box shows the same objects the dialog edits, so toggles made in it
				// change listColumns directly.
				listBoxColumns.ItemsSource = (IEnumerable)value;
			}
		}


		private void ButtonOK_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			// Index i matches both lists because listColumns was filled in dataGrid.Columns order
			// and is never reordered.
			for (int i = 0; i < listColumns.Count; i++)
			{
				dataGrid.Columns[i].Visibility = listColumns[i].IsEnabled == true ? Visibility.Visible : Visibility.Hidden;
			}
		}

		private void ButtonCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
	}
}
