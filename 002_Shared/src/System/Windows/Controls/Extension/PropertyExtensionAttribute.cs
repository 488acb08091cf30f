using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace System.Windows.Controls.Extension
{
    /// <summary>
    /// Customizes how objects are handled by the automated property grid.
    /// </summary>
    public class PropertyExtensionAttribute : Attribute
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public PropertyExtensionAttribute()
        { }

        /// <summary>
        /// The property title.
        /// </summary>
        public string Header;

        /// <summary>
        /// Settings are public fields rather than properties, but attribute usages can still set
        /// them by name.
        /// </summary>
        public string Content;

        /// <summary>
        /// A short description to be displayed in the ToolTip.
        /// </summary>
        public string Description;

        /// <summary>
        /// A tool tip text to be displayed when hovering over the property title.
        /// </summary>
        public string Tooltip;

        /// <summary>
        /// A layout control
        /// </summary>
        public Type Layout;

        /// <summary>
        /// A  user interface element class.
        /// </summary>
        public Type Control;

        /// <summary>
        /// Gets or sets whether to omit this property from the property grid.
        /// </summary>
        public bool IsHidden;

        /// <summary>
        /// Gets or sets the width of the property title.
        /// </summary>
        public double HeaderWidth = Double.NaN;

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        public double ControlWidth = Double.NaN;

        /// <summary>
        /// Gets or sets the width of the item.
        /// </summary>
        public double ItemWidth = Double.NaN;

        /// <summary>
        /// Gets or sets whether to show this property.
        /// </summary>
        public bool IsVisible = true;

        /// <summary>
        /// Gets or sets whether to display a separator below the property.
        /// </summary>
        public bool IsSeparator;

        /// <summary>
        /// Gets or sets whether to override this property's separation into a group based on the declaring type.
        /// </summary>
        public bool IsGroup;

        /// <summary>
        /// False unless set in the attribute usage.
        /// </summary>
        public bool IsMember;

        /// <summary>
        /// Holds the enum's default value unless set in the attribute usage.
        /// </summary>
        public StringType StringType;
        
        /// <summary>
        /// Gets or sets the layout orientation.
        /// </summary>
        public LayoutOrientation Orientation = LayoutOrientation.Box;

        /// <summary>
        /// The string settings from here on stay null unless given in the attribute usage.
        /// </summary>
        public string ActionTitle;

        public string CommandTitle;

        public string Filter;

        public string DefaultExtension;

        /// <summary>
        /// Gets or sets a converter that modifies the displayed values of this property.
        /// </summary>
        public IValueConverter Converter;
    }
}
