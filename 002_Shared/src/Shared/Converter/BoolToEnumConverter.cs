using System;
using System.Windows;
using System.Windows.Data;

namespace Shared.Converter
{
    public class BoolToEnumConverter : IValueConverter
    {
        /// <summary>
        /// value must be a non-null enum whose underlying type is int. parameter is the name of a
        /// member, for example "Red".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string enumString = parameter as string;

            if (enumString == null)
                return DependencyProperty.UnsetValue;

            // An undefined value, such as a combination of flags, returns UnsetValue instead of
            // false.
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            // An unknown member name makes Enum.Parse throw ArgumentException.
            int paramValue = (int)Enum.Parse(value.GetType(), enumString);

            return ((int)value == paramValue);
        }

        /// <summary>
        /// Checking a box returns the parameter's enum value; unchecking it leaves the source as it
        /// is, so the box checked in its place keeps its value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string enumString = parameter as string;
            if (enumString != null)
            {
                return value is true ? Enum.Parse(targetType, enumString) : Binding.DoNothing;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
