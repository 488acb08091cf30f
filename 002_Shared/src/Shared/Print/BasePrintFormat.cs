/*
 * Describes one element placed on a printed page: its position and how it is interpreted, its
 * layout, optional size, a format string and a property name; Name gives the runtime type, such as
 * "ImageFormat".
 */
using System.Windows;


namespace Shared.Print {
    public class BasePrintFormat {
        public Point Position { get; set; }
        public PositionType PositionType { get; set; }
        public LayoutType LayoutType { get; set; }

        public double? Width { get; set; }
        public double? Height { get; set; }

        public string Format { get; set; }
        public string PropertyName { get; set; }

        public string Name {
            get {
                return GetType().Name;
            }
        }
    }
}
