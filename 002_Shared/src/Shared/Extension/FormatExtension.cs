/*
 * Lets XAML build formatted text from a format and up to three arguments, or an array of
 * arguments, as a one-way MultiBinding. A string format becomes the MultiBinding's StringFormat. A
 * binding format becomes the first child binding instead, and BoundFormatConverter formats with
 * that value. Each argument that is not already a binding is wrapped as a Binding whose Source is
 * the argument itself, so literals and bound values line up as MultiBinding values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Shared.Extension
{
	public class FormatExtension : MarkupExtension
	{
		private readonly object format_;
		private readonly object[] extensionArgs_;

		/// <summary>
		/// A single stateless instance is shared by every binding-format expression.
		/// </summary>
		private static IMultiValueConverter converter_ = new BoundFormatConverter();

		public class BoundFormatConverter : IMultiValueConverter
		{
			#region IMultiValueConverter メンバ

			public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				if (values.Length == 0)
				{
					throw new ArgumentException("values must have at least one element", "parameter");
				}

				// values[0] is the bound format; the remaining values are its arguments.
				var format = values[0].ToString();

				try
				{
					// For example, values {"{0}-{1}", 3, 4} give "3-4", and a lone format is
					// returned unchanged.
					switch (values.Length)
					{
						case 1:
							return format;
						case 2:
							return string.Format(format, values[1]);
						case 3:
							return string.Format(format, values[1], values[2]);
						case 4:
							return string.Format(format, values[1], values[2], values[3]);
						default:
							// With four or more arguments, all values after the format are passed
							// as one array.
							return string.Format(format, values.Skip(1).ToArray());
					}
				}
				catch (FormatException)
				{
					// A bad format, such as "{2}" with one argument, shows the format with a
					// "[FormatError]" prefix instead of throwing.
					return "[FormatError]" + format;
				}
			}
			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new NotSupportedException();
			}
			#endregion
		}

		public FormatExtension(object format, object arg1)
			: this(format, new object[] { arg1 })
		{
		}

		public FormatExtension(object format, object arg1, object arg2)
			: this(format, new object[] { arg1, arg2 })
		{
		}

		public FormatExtension(object format, object arg1, object arg2, object arg3)
			: this(format, new object[] { arg1, arg2, arg3 })
		{
		}

		public FormatExtension(object format, object[] args)
		{
			// Only a string or a binding is accepted, and anything else fails when the extension
			// is constructed.
			if (
				!(format is string) &&
				!(format is BindingBase)
				)
			{
				throw new ArgumentException("format must be string or binding", "format");
			}

			format_ = format;
			extensionArgs_ = args;
		}

		#region MarkupExtension メンバ

		public override object ProvideValue(System.IServiceProvider serviceProvider)
		{
			var bindingExpression = new MultiBinding() { Mode = BindingMode.OneWay };

			if (format_ is BindingBase)
			{
				bindingExpression.Bindings.Add((BindingBase)format_);

				bindingExpression.Converter = converter_;
			}
			else
			{
				// The string path sets no converter, so WPF applies StringFormat to the argument
				// values.
				bindingExpression.StringFormat = format_.ToString();
			}

			foreach (var arg in extensionArgs_)
			{
				BindingBase b = arg as BindingBase;
				if (!(arg is BindingBase))
				{
					b = new Binding { Source = arg };
				}

				bindingExpression.Bindings.Add(b);
			}

			// The MultiBinding produces the value for the target property, so the text updates
			// when any child binding changes.
			return bindingExpression.ProvideValue(serviceProvider);
		}

		#endregion
	}
}
