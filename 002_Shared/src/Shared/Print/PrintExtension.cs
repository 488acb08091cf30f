/*
 * Prints or previews a list of objects with one page per item, laying each page out from a list of
 * print formats loaded from a config file. Each format either reads a property of the item by
 * reflection or carries a fixed text or image, and it is drawn as text, an image or a QR code at a
 * position given in millimetres and scaled by MM2INCH. PrintHelper holds the chosen printer as a
 * System.Drawing PrinterSettings plus a WPF PrintDialog, whose queue and ticket drive the output,
 * and it asks the user for a printer when none is set. TicketPaginator builds each page as a
 * PageElement sized from the ticket's media size and passes it the helper. Preview renders the
 * pages into an in-memory XPS package for a PrintPreview window, while Print sends them to the
 * dialog's queue.
 */
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Extension;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using ZXing.QrCode;

namespace Shared.Print
{
	public class PrintHelper
	{
		/// <summary>
		/// Read by Preview and Print only while PrintFormats is still null, so the file is loaded
		/// at most once per helper unless PrintFormats is reset.
		/// </summary>
		private string PrintFormatConfigFile = Directories.LocalConfigDirectory + @"\printformat.pcfg";

		/// <summary>
		/// A blank PrinterName here makes IsConfigured false. Selecting a printer replaces this
		/// object rather than changing it.
		/// </summary>
		private System.Drawing.Printing.PrinterSettings _PrinterSettings;

		/// <summary>
		/// Draw walks these formats in list order, and a null list makes Draw draw nothing.
		/// </summary>
		public List<BasePrintFormat> PrintFormats { get; set; }

		/// <summary>
		/// Passed as the pixels-per-DIP argument of every FormattedText built in Draw.
		/// </summary>
		public double Dpi { get; set; }

		/// <summary>
		/// Supplies the PrintQueue and PrintTicket handed to TicketPaginator, and performs the
		/// actual printing in Print.
		/// </summary>
		private PrintDialog _printDialog;

		/// <summary>
		/// Failures are logged instead of thrown, so any field not yet assigned stays null.
		/// </summary>
		public PrintHelper()
		{
			try
			{
				_PrinterSettings = new System.Drawing.Printing.PrinterSettings();
				PrintFormats = null;
				_printDialog = new PrintDialog();
			}
			catch (Exception e)
			{
				Logging.WriteException(e);
			}
		}

		public void SetDefaultLayout()
		{
		}
		#region Printer Settings

		public bool IsConfigured
		{
			get { return (_PrinterSettings != null && !string.IsNullOrWhiteSpace(_PrinterSettings.PrinterName)) ? true : false; }

		}

		/// <summary>
		/// Returns false and keeps the previous settings when the dialog is cancelled. Otherwise
		/// the printer is named after the full name of the queue the user picked.
		/// </summary>
		public bool SelectPrinter()
		{
			//プリンタの一覧取得
			if (_printDialog.ShowDialog() != true) { return false; }

			_PrinterSettings = new System.Drawing.Printing.PrinterSettings();
			_PrinterSettings.PrinterName = _printDialog.PrintQueue.FullName;

			return true;
		}

		private static string QuoteArgument(string value)
		{
			// Removes every double quote and wraps the rest in quotes so the value stays one
			// rundll32 argument, e.g. My "A" Printer becomes "My A Printer" and null becomes "".
			return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
		}

		public void SavePrinterSetting(string printerName, string settingFileName)
		{
			try
			{
				// Waits at most 30 seconds, after which the method returns even if rundll32 is
				// still running. Errors such as a failed process start go to standard error, not
				// to Logging.
				var args = string.Format(@"printui.dll,PrintUIEntry /Ss /n {0} /a {1}", QuoteArgument(printerName), QuoteArgument(settingFileName));

				using (var p = System.Diagnostics.Process.Start("rundll32.exe", args))
				{
					//アプリケーションが終了するまで待機 ここから
					p.WaitForExit(30000);
					p.Close();
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}
		public void LoadPrinterSetting(string printerName, string settingFileName)
		{
			try
			{
				// Same command shape as SavePrinterSetting but with the /Sr switch, and the same
				// 30-second wait and error handling.
				var args = string.Format(@"printui.dll,PrintUIEntry /Sr /n {0} /a {1}", QuoteArgument(printerName), QuoteArgument(settingFileName));
				using (var p = System.Diagnostics.Process.Start("rundll32.exe", args))
				{
					//アプリケーションが終了するまで待機 ここから
					p.WaitForExit(30000);
					p.Close();
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		public void ShowPrinterDaialog(string printerName)
		{
			try
			{
				// Waits without a timeout, so the caller is blocked until the launched window
				// closes.
				var args = string.Format(@"printui.dll,PrintUIEntry /e /n {0}", QuoteArgument(printerName));
				using (var p = System.Diagnostics.Process.Start("rundll32.exe", args))
				{
					//アプリケーションが終了するまで待機 ここから
					p.WaitForExit();
					p.Close();
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		/// <summary>
		/// Matches local and connected queues by exact, case-sensitive full name. When nothing
		/// matches, the printer name and dialog queue are cleared, so IsConfigured turns false and
		/// the next Preview or Print asks the user.
		/// </summary>
		public void SelectPrinter(string printername)
		{
			try
			{
				using (var s = new LocalPrintServer())
				{
					var queue = s.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }).Where(s1 => s1.FullName == printername).FirstOrDefault();

					//プリンタ一覧の初期化
					_PrinterSettings = new System.Drawing.Printing.PrinterSettings();
					if (queue != null)
					{
						_PrinterSettings.PrinterName = queue.FullName;
						this._printDialog.PrintQueue = queue;
					}
					else
					{
						_PrinterSettings.PrinterName = null;
						this._printDialog.PrintQueue = null;
					}

				}
			}
			catch (Exception e)
			{
				Logging.WriteException(e);
			}
		}
		#endregion

		#region preview print
		/// <summary>
		/// Loads formats if needed and ensures a printer is chosen, which may prompt the user and
		/// return silently on cancel. It then writes all pages to an XPS package held in memory and
		/// shows it modally in a PrintPreview owned by owner.
		/// </summary>
		public void Preview(Window owner, List<object> listItems)
		{
			if (PrintFormats == null && File.Exists(PrintFormatConfigFile))
			{
				PrintFormats = (List<BasePrintFormat>)PrintFormatConfigFile.Load();
			}

			if (PrintFormats == null) { this.SetDefaultLayout(); }

			if (!IsConfigured)
			{
				if (!SelectPrinter()) { return; }
			}
			TicketPaginator paginator = new TicketPaginator(listItems, _printDialog.PrintQueue, _printDialog.PrintTicket, this);

			using (var stream = new MemoryStream())
			{
				using (var package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
				{
					const string memoryPackageName = "memorystream://data.xps";
					var packageUri = new Uri(memoryPackageName);
					// AddPackage throws if the URI is already registered, so any package left from
					// an earlier call that did not reach the final RemovePackage is cleared first.
					try { PackageStore.RemovePackage(packageUri); }
					catch { }
					PackageStore.AddPackage(packageUri, package);
					// The package URI passed here must match the key used in PackageStore so the
					// document's parts resolve against the in-memory package.
					var lausanneXPSDocument = new XpsDocument(package, CompressionOption.Maximum, memoryPackageName);

					XpsDocument.CreateXpsDocumentWriter(lausanneXPSDocument).Write(paginator, _printDialog.PrintTicket);

					// The package stays registered until the preview dialog closes and is removed
					// only afterwards.
					var docSeq = lausanneXPSDocument.GetFixedDocumentSequence();
					lausanneXPSDocument.Close();
					var print = new PrintPreview(docSeq) { Owner = owner };
					print.ShowDialog();
					PackageStore.RemovePackage(packageUri);
				}
			}

		}

		/// <summary>
		/// Prepares formats and printer exactly as Preview does, then prints through the dialog's
		/// queue and ticket.
		/// </summary>
		public void Print(List<Object> listItems)
		{
			if (PrintFormats == null && File.Exists(PrintFormatConfigFile))
			{
				PrintFormats = (List<BasePrintFormat>)PrintFormatConfigFile.Load();
			}

			if (PrintFormats == null) { this.SetDefaultLayout(); }

			if (!IsConfigured)
			{
				if (!SelectPrinter()) { return; }
			}

			TicketPaginator paginator = new TicketPaginator(listItems, _printDialog.PrintQueue, _printDialog.PrintTicket, this);
			_printDialog.PrintDocument(paginator, "入館票の印刷");
		}

		/// <summary>
		/// Encodes the GDI image as BMP into memory and rewinds the stream so BitmapImage decodes
		/// from the start. The stream is left open as the StreamSource.
		/// </summary>
		private System.Windows.Media.Imaging.BitmapImage ConvertToImage(System.Drawing.Image image)
		{
			var result = new System.Windows.Media.Imaging.BitmapImage();
			result.BeginInit();
			var ms = new System.IO.MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
			ms.Seek(0, System.IO.SeekOrigin.Begin);
			result.StreamSource = ms;
			result.EndInit();
			return result;
		}

		/// <summary>
		/// Divides by 0.254, so 25.4 mm gives 100 and 10 mm gives about 39.37. All format sizes and
		/// positions pass through this before drawing.
		/// </summary>
		private double MM2INCH(double mm) { return mm / 0.254; }
		private double INCH2MM(double mm) { return mm * 0.254; }

		/// <summary>
		/// For each format, scans the item's public and non-public instance members. A format is
		/// drawn when a property has the same name as its PropertyName, or when it has no
		/// PropertyName and is an ImageFormat or a TextFormat with fixed Text. The point p and the
		/// last element's size carry over from one format to the next, so positions can build on
		/// earlier elements.
		/// </summary>
		public void Draw(System.Windows.Media.DrawingContext dc, object item)
		{

			System.Reflection.MemberInfo[] members = null;

			if (PrintFormats == null) { return; }
			members = item.GetType().GetMembers(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

			Point p = new Point(0, 0);
			// oldpx and oldpy hold the width and height of the last drawn element, for use by the
			// Follow position flags.
			double oldpx = 0, oldpy = 0, maxw = 0, maxh = 0;

			foreach (var iform in PrintFormats)
			{
				foreach (var pt in members)
				{

					if (!string.IsNullOrWhiteSpace(iform.PropertyName) && !(iform is TextFormat) && pt.MemberType == System.Reflection.MemberTypes.Property && !((PropertyInfo)pt).CanRead) { break; }
					if ((pt.MemberType == System.Reflection.MemberTypes.Property && pt.Name == iform.PropertyName) || ((iform is ImageFormat && string.IsNullOrWhiteSpace(iform.PropertyName)) || (string.IsNullOrWhiteSpace(iform.PropertyName) && iform is TextFormat && !string.IsNullOrWhiteSpace(((TextFormat)iform).Text))))
					{

						object value = null;

						double w = 0;
						double h = 0;

						// A missing Width or Height leaves that dimension at 0.
						if (iform.Width != null) { w = this.MM2INCH(iform.Width.Value); }
						if (iform.Height != null) { h = this.MM2INCH(iform.Height.Value); }

						if (string.IsNullOrWhiteSpace(iform.PropertyName) && iform is TextFormat && !string.IsNullOrWhiteSpace(((TextFormat)iform).Text))
						{
							value = ((TextFormat)iform).Text;
						}
						else if (!string.IsNullOrWhiteSpace(iform.PropertyName))
						{
							value = item.GetType().GetProperty(pt.Name).GetValue(item);
						}

						// Flags are applied in this order, so a later one overrides an earlier one
						// on the same axis; for example, LogicalX beats AbsoluteX. Logical adds
						// the printer's printable-area offset, and Margin adds to the current
						// coordinate, e.g. MarginX of 10 mm moves p.X right by about 39.37.
						if (iform.PositionType.HasFlag(PositionType.AbsoluteX))
						{
							p.X = this.MM2INCH(iform.Position.X);
						}
						if (iform.PositionType.HasFlag(PositionType.AbsoluteY))
						{
							p.Y = this.MM2INCH(iform.Position.Y);
						}
						if (iform.PositionType.HasFlag(PositionType.LogicalX))
						{
							p.X = this.MM2INCH(iform.Position.X) + _PrinterSettings.DefaultPageSettings.PrintableArea.X;
						}
						if (iform.PositionType.HasFlag(PositionType.LogicalY))
						{
							p.Y = this.MM2INCH(iform.Position.Y) + _PrinterSettings.DefaultPageSettings.PrintableArea.Y;
						}
						if (iform.PositionType.HasFlag(PositionType.MarginX))
						{
							p.X = p.X + this.MM2INCH(iform.Position.X);
						}
						if (iform.PositionType.HasFlag(PositionType.MarginY))
						{
							p.Y = p.Y + this.MM2INCH(iform.Position.Y);
						}
						// Following an element 100 wide with FollowHorizontal and MarginX of 2 mm
						// moves p.X right by 100 plus about 7.87.
						if (iform.PositionType.HasFlag(PositionType.FollowHorizontal))
						{
							maxh = Math.Max(oldpy, maxh);
							p.X += oldpx;
						}
						else
						{
							maxh = 0;
						}
						if (iform.PositionType.HasFlag(PositionType.FollowVertical))
						{
							maxw = Math.Max(oldpx, maxw);
							p.Y += oldpy;
						}
						else
						{
							maxw = 0;
						}

						// Without a PropertyName the image comes from a file under the local
						// config directory, falling back to the bytes in ImageData. With a
						// PropertyName the property value is cast to BitmapImage, and any failure
						// is logged together with FilePath.
						if (iform is ImageFormat)
						{
							try
							{
								if (string.IsNullOrWhiteSpace(iform.PropertyName))
								{
									ImageFormat imgFormat = (ImageFormat)iform;
									if (!string.IsNullOrWhiteSpace(imgFormat.FilePath) && File.Exists(Directories.LocalConfigDirectory + @"\" + imgFormat.FilePath))
									{
										MemoryStream ms = new MemoryStream(File.ReadAllBytes(Directories.LocalConfigDirectory + @"\" + imgFormat.FilePath));
										var bmpsrc = new WriteableBitmap(BitmapFrame.Create(ms));
										ms.Close();
										dc.DrawImage(bmpsrc, new Rect(p, new Size(w, h)));
									}
									else if (imgFormat.ImageData != null && imgFormat.ImageData.Length != 0)
									{
										MemoryStream ms = new MemoryStream(imgFormat.ImageData);
										var bmpsrc = new WriteableBitmap(BitmapFrame.Create(ms));
										ms.Close();
										dc.DrawImage(bmpsrc, new Rect(p, new Size(w, h)));
									}
								}
								else
								{
									BitmapImage bitmap = (BitmapImage)value;
									dc.DrawImage(bitmap, new Rect(p, new Size(w, h)));
								}
							}
							catch (Exception e)
							{
								Logging.Write("指定された画像（" + ((ImageFormat)iform).FilePath + "）ファイルがみつかりませんでした。");
								Logging.WriteException(e);
							}
							// The size is recorded even when drawing failed, so following elements
							// still shift.
							oldpx = w;
							oldpy = h;
						}
						else if (iform is QRCodeFormat && value != null)
						{
							// The value's text is encoded as ISO-8859-1 with a margin of 4. The
							// pixel size is w and h truncated to whole numbers.
							string _s = value.ToString();
							var writer = new ZXing.BarcodeWriter()
							{
								Format = ZXing.BarcodeFormat.QR_CODE,
								Options = new QrCodeEncodingOptions
								{
									ErrorCorrection = ((QRCodeFormat)iform).CorrectionLevel,
									Height = (int)h,
									Width = (int)w,
									Margin = 4,
									CharacterSet = "ISO-8859-1"
								}
							};
							// The using declaration disposes the GDI bitmap at the end of this
							// block, after ConvertToImage has copied it into BMP bytes.
							using var bm = writer.Write(_s);
							Size sz = new Size(w, h);
							dc.DrawImage(ConvertToImage(bm), new System.Windows.Rect(p, sz));
							oldpx = w;
							oldpy = h;
						}
						else if (value is BitmapImage)
						{

							dc.DrawImage((BitmapImage)value, new System.Windows.Rect(p, new Size(w, h)));
							oldpx = w;
							oldpy = h;
						}
						else if (value is System.Drawing.Bitmap)
						{
							dc.DrawImage(ConvertToImage((System.Drawing.Bitmap)value), new System.Windows.Rect(p, new Size(w, h)));
							oldpx = w;
							oldpy = h;
						}
						else if (iform is TextFormat)
						{
							// Fixed Text wins over the property value. Integral values and decimal
							// go through Convert.ToInt64, which rounds a decimal to the nearest
							// even integer, e.g. 12.5 gives 12 and 13.5 gives 14.
							var txtFormat = (TextFormat)iform;
							string s;
							if (!string.IsNullOrWhiteSpace(txtFormat.Text))
							{
								s = txtFormat.Text;
							}
							else if (value is string)
							{
								s = (string)value;
							}
							else if (value is decimal || value is int || value is long)
							{
								if (string.IsNullOrWhiteSpace(iform.Format))
								{
									s = Convert.ToInt64(value).ToString();
								}
								else
								{
									s = Convert.ToInt64(value).ToString(iform.Format);
								}
							}
							else if (value is uint || value is ulong)
							{
								if (string.IsNullOrWhiteSpace(iform.Format))
								{
									s = Convert.ToUInt64(value).ToString();
								}
								else
								{
									s = Convert.ToUInt64(value).ToString(iform.Format);
								}
							}
							else if (value is DateTime)
							{
								if (string.IsNullOrWhiteSpace(iform.Format))
								{
									s = ((DateTime)value).ToString();
								}
								else
								{
									s = ((DateTime)value).ToString(iform.Format);
								}
							}
							else if (value is DateTimeOffset)
							{
								if (string.IsNullOrWhiteSpace(iform.Format))
								{
									// The offset is converted to local time before formatting.
									s = ((DateTimeOffset)value).LocalDateTime.ToString();
								}
								else
								{
									s = ((DateTimeOffset)value).LocalDateTime.ToString(iform.Format);
								}
							}
							else
							{
								s = Convert.ToString(value);
							}

							FormattedText ftext = null;

							switch (txtFormat.LayoutType)
							{
								case LayoutType.InLine:
									// Sizes from 5.5 upward are tried in steps of 0.5 below 10 and
									// steps of 1 from 10 on, while the text fits width w. If 6.5
									// is the first too wide, the text is drawn at 6. With no
									// Width, FontSize is used instead. Blank text, or text that is
									// too wide at 5.5, ends at size 5.
									double lsize = 5;
									while (true)
									{
										double nextsize = (lsize < 10) ? lsize + .5 : lsize + 1;
										ftext = new FormattedText(s, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(txtFormat.FontName), nextsize, new System.Windows.Media.SolidColorBrush(txtFormat.FontColor), this.Dpi);
										if (iform.Width != null && !string.IsNullOrWhiteSpace(s) && !(ftext.Width > w))
										{
											lsize = nextsize;
											continue;
										}
										if (iform.Width == null)
										{
											lsize = ((TextFormat)iform).FontSize;
										}
										ftext = new FormattedText(s, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(txtFormat.FontName), lsize, new System.Windows.Media.SolidColorBrush(txtFormat.FontColor), this.Dpi);
										break;
									}
									break;
								case LayoutType.InWidth:
									// One maximum width w is set for each carriage return plus
									// one, e.g. "a\r\nb" gives two entries.
									double[] lWidthes = new double[s.Count(f => f == '\r') + 1];
									for (int i = 0; i < lWidthes.Length; i++)
									{
										lWidthes[i] = w;
									}
									ftext = new FormattedText(s, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(txtFormat.FontName), txtFormat.FontSize, new System.Windows.Media.SolidColorBrush(txtFormat.FontColor), this.Dpi);
									ftext.SetMaxTextWidths(lWidthes);
									break;
								case LayoutType.InBox:
									ftext = new FormattedText(s, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(txtFormat.FontName), txtFormat.FontSize, new System.Windows.Media.SolidColorBrush(txtFormat.FontColor), this.Dpi);
									// Wraps the text at width w and limits it to height h.
									ftext.MaxTextWidth = w;
									ftext.MaxTextHeight = h;
									break;
								default:
									ftext = new FormattedText(s, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(txtFormat.FontName), txtFormat.FontSize, new System.Windows.Media.SolidColorBrush(txtFormat.FontColor), this.Dpi);
									break;
							}

							dc.DrawText(ftext, p);
							// The measured text size is what later Follow flags add to the
							// position.
							oldpx = ftext.Width;
							oldpy = ftext.Height;
						}
						// A format with no PropertyName is drawn once rather than once per member.
						if (string.IsNullOrWhiteSpace(iform.PropertyName)) { break; }
					}
				}
			}
		}
		#endregion
	}

	#region pageelement
	public partial class PrintPreview : Window
	{
		/// <summary>
		/// Stores the document as the window's DataContext.
		/// </summary>
		public PrintPreview(IDocumentPaginatorSource document)
		{
			this.InitializeComponent();
			DataContext = document;
		}
	}

	/// <summary>
	/// Makes one page per item in the list, all the same size.
	/// </summary>
	public class TicketPaginator : DocumentPaginator
	{
		private List<object> m_listItems;
		private Size m_PageSize;
		private PrintHelper m_PrintHelper;

		public PrintTicket PrintTicket { get; set; }
		public PrintQueue PrintQueue { get; set; }
		public PageImageableArea ImageableArea { get; set; }
		public TicketPaginator(List<object> listItems, PrintQueue queue, PrintTicket ticket, PrintHelper helper)
		{
			m_listItems = listItems;
			m_PrintHelper = helper;
			PrintQueue = queue;
			PrintTicket = ticket;
			// Requires a non-null queue and ticket. Casting a null PageMediaSize Width or Height
			// below throws.
			ImageableArea = queue.GetPrintCapabilities().PageImageableArea;
			this.PageSize = new Size((double)ticket.PageMediaSize.Width, (double)ticket.PageMediaSize.Height);
		}
		#region DocumentPaginator
		/// <summary>
		/// The page count is known from the list up front, so it is always reported as valid.
		/// </summary>
		public override bool IsPageCountValid
		{
			get { return true; }
		}

		public override int PageCount
		{
			get
			{
				if (m_listItems != null)
				{
					return m_listItems.Count;
				}
				return 0;
			}
		}

		public override Size PageSize
		{
			get
			{
				return m_PageSize;
			}
			set
			{
				m_PageSize = value;
			}
		}

		/// <summary>
		/// Lays the PageElement out to the full page size before wrapping it, so the page's visual
		/// has a layout. pageNumber indexes the list directly.
		/// </summary>
		public override DocumentPage GetPage(int pageNumber)
		{
			PageElement p = new PageElement(m_listItems[pageNumber], this, m_PrintHelper);
			p.Measure(this.PageSize);
			p.Arrange(new Rect(new Point(0, 0), this.PageSize));
			return new System.Windows.Documents.DocumentPage(p);
		}

		public override IDocumentPaginatorSource Source
		{
			get { return null; }
		}
		#endregion
	}
	#endregion
}
