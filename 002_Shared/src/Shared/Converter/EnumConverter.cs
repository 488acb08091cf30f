using System;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converter
{
    /// <summary>
    /// Checks a RadioButton when the enum value equals the ConverterParameter; checking it sets
    /// the value to the parameter.
    /// </summary>
    public class EnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? parameter : Binding.DoNothing;
        }
    }
}
