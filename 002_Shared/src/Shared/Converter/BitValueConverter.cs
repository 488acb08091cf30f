using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Shared.Converter
{
    /// <summary>
    /// This class provides AND/OR condition with Enum type value.
    /// 　@読み込んだフラグビット列値と指定したビットをAND演算して。
    /// 　TISTからのバインド方向において、指定したビットが存在すればTrue、
    /// 　しなければFlase。
    /// </summary>
    public class BitValueConverter : IValueConverter
    {

        // Save original integer interpretation value.
        // This is temporary until all Enums of IntegerFlag type are converted into Flags type.
        private int target = 0;

        /// <summary>
        /// One instance holds state in target across calls, so it must not be shared between
        /// bindings that have different sources.
        /// </summary>
        public BitValueConverter()
        { }

        /// <summary>
        /// Both value and parameter must be boxed ints or enum values whose underlying type is int,
        /// or the casts throw. For example, value 0x5 with parameter 0x4 gives true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Acquire converted integer expression.
            int flag = (int)parameter;

            // Store integer expression of value so far in target, just in case.
            target = (int)value;

            // if (target & flag) == 0: Evaluate if target bit switches are off. It returns false.
            // if (target & flag) != 0: Evaluate if target bit switches are on. It returns true.
            return (flag & target) != 0;
        }

        /// <summary>
        /// This depends on Convert having run first to load target. Only the parameter bit changes:
        /// with target 0x5 and parameter 0x4, false gives 0x1 and true gives 0x5.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Infer the value of Enum type.
            // Save current state in target.
            target &= ~(int)parameter;

            // Windows controls parse in a positive logic, so inputs from controls will be thru True/False without deligation and swiching off CheckBox. 
            // In this model control however, which one does not update the variables in elements which are not wthin its scope, have been operated by the control in themselves scope.
            target |= ((bool)value) ? (int)parameter : 0;

            // The result is cast to the enum type the binding expects. Values with no matching
            // named member are still returned.
            return Enum.ToObject(targetType, target);
        }
    }
}
