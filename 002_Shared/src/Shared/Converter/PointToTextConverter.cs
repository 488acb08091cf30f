using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Shared.Converter
{
    /// <summary>
    /// Point to "X,Y" and back. Text that is not two numbers leaves the source as it is.
    /// </summary>
    public class PointToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var point = (Point)value;
            return string.Format("{0},{1}", point.X, point.Y);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parts = (value as string)?.Split(',');
            if (parts?.Length == 2 && double.TryParse(parts[0], out double x) && double.TryParse(parts[1], out double y))
            {
                return new Point(x, y);
            }
            return Binding.DoNothing;
        }
    }
}
