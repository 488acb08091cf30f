using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Shared.Extension
{
    /// <summary>
    /// Converters that XAML takes with x:Static.
    /// </summary>
    public static class ConverterFactory
    {
        /// <summary>
        /// true gives a black foreground, false a gray one.
        /// </summary>
        public static IValueConverter Bool2ForegroundConverter { get; } = new BoolToForegroundConverter();

        private class BoolToForegroundConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is true ? Brushes.Black : Brushes.Gray;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
