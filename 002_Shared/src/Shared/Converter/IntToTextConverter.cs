using System;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converter
{
    /// <summary>
    /// Int32 or Int64 to text and back, as the binding's target type. Text that is not a number
    /// of that type yet, such as "-", leaves the source as it is.
    /// </summary>
    public class IntToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (targetType == typeof(int) && int.TryParse(text, out int intValue))
            {
                return intValue;
            }
            if (targetType == typeof(long) && long.TryParse(text, out long longValue))
            {
                return longValue;
            }
            return Binding.DoNothing;
        }
    }
}
