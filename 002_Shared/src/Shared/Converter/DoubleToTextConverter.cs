using System;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converter
{
    /// <summary>
    /// double (or double?) to text and back. Text that is not a number yet, such as "-", leaves
    /// the source as it is; empty text gives null for a nullable target.
    /// </summary>
    public class DoubleToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text) && Nullable.GetUnderlyingType(targetType) != null)
            {
                return null;
            }
            if (double.TryParse(text, out double result))
            {
                return result;
            }
            return Binding.DoNothing;
        }
    }
}
