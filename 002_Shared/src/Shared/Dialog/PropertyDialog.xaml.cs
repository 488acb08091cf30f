/*
 * Hosts a property editor for one object and closes with OK, Cancel or Reset commands. DataContext
 * is the dialog itself, so XAML bindings see its converters, default colours and FileName.
 * Commands arrive as strings such as "PropertyCommand.OK". The handlers strip the prefix and parse
 * the rest into PropertyCommand. Both handlers cast ItemSource to BindableObject: OK is enabled
 * only while that object is dirty, and Reset calls its Reset.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Shared.Dialog
{
	/// <summary>
	/// PropertyDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class PropertyDialog : Window
	{
		public string FileName { get; set; }

		/// <summary>
		/// Forwards to the embedded property control, and assigns only when the reference differs.
		/// </summary>
		public object ItemSource
		{
			get { return this.propertyControl?.ItemSource; }
			set
			{
				if (this.propertyControl?.ItemSource != value)
				{
					this.propertyControl.ItemSource = value;
				}
			}
		}

		#region converterオブジェクト
		public Converter.DoubleToTextConverter doubleToTextConverter = new Converter.DoubleToTextConverter();
		public Converter.IntToTextConverter intToTextConverter = new Converter.IntToTextConverter();
		public Converter.PointToTextConverter pointToTextConverter = new Converter.PointToTextConverter();
		#endregion
		#region デフォルト色のソース
		Colors.ColorItem[] defaultColorItems = Colors.DefaultColors;
		#endregion
		#region コマンド文字列のパース用
		private enum PropertyCommand { OK, Cancel, Reset }
		/// <summary>
		/// This is 16, the length of "PropertyCommand." so that, for example,
		/// "PropertyCommand.Reset".Substring(16) yields "Reset".
		/// </summary>
		readonly int CommandLen = ("PropertyCommand" + ".").Length;
		public static RoutedCommand ParseCommand = new RoutedCommand("ParseCommand", typeof(PropertyDialog));
		#endregion

		/// <summary>
		/// Groups a name and an integer flag with a reflected property and the object that holds
		/// it.
		/// </summary>
		public class FlagContainer
		{
			public string Name { get; set; }
			public int Flag { get; set; }
			public PropertyInfo Property { get; set; }
			public object Container { get; set; }
		}
		public PropertyDialog()
		{
			DataContext = this;
			FileName = null;
			#region PreparseDirectoriesの用意
			// Directories are aimed at the executing assembly and prepared before
			// InitializeComponent builds the window.
			Shared.Directories.SetTargetApplication(Assembly.GetExecutingAssembly());
			Shared.Directories.PrepareDirectories();
			#endregion
			InitializeComponent();
		}

		/// <summary>
		/// Ends the DispatcherFrame passed in by clearing Continue, which stops its PushFrame loop.
		/// The signature fits a DispatcherOperationCallback.
		/// </summary>
		private object ExitFrames(object obj)
		{
			((DispatcherFrame)obj).Continue = false;
			return null;
		}
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
		}

		private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// With no parameter, CanExecute keeps its default of false.
			if (e.Parameter == null)
			{
				return;
			}
			// Names are matched ignoring case, and an unrecognised name leaves the command
			// disabled.
			if (!Enum.TryParse((e.Parameter as string).Substring(CommandLen), true, out PropertyCommand pc)) return;

			var objData = (BindableObject)ItemSource;
			switch (pc)
			{
				case PropertyCommand.Reset:
					e.CanExecute = true;
					break;
				case PropertyCommand.OK:
					// OK stays disabled until the edited object reports changes.
					if (objData.IsDirty)
					{
						e.CanExecute = true;
					}
					break;
				case PropertyCommand.Cancel:
					e.CanExecute = true;
					break;
			}
		}

		private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (!Enum.TryParse((e.Parameter as string).Substring(CommandLen), true, out PropertyCommand pc))
			{
				return;
			}
			var objData = (BindableObject)ItemSource;

			switch (pc)
			{
				case PropertyCommand.Reset:
					// Reset keeps the dialog open.
					objData.Reset();
					break;
				case PropertyCommand.OK:
					#region 分析コマンド文字列で処理をしたのち、画面を閉じる
					// True tells the ShowDialog caller that the edits were accepted.
					DialogResult = true;
					Close();
					#endregion
					break;
				case PropertyCommand.Cancel:
					#region 分析コマンド文字列で処理をしたのち、画面を閉じる
					DialogResult = false;
					Close();
					#endregion
					break;
			}
		}
	}
}
