/*
 * Builds an editing form at run time from the read/write instance properties of whatever object is
 * assigned to ItemSource. It reads PropertyExtensionAttribute, DescriptionAttribute and
 * EnumExtensionAttribute by reflection to choose each property's header, tooltip, layout and
 * editor. DeployPropertyControls clears gridProperties and rebuilds it. It runs from the
 * constructor, whenever ItemSource changes to another object, and after the byte-array upload and
 * remove buttons write through reflection. Editors are bound back to their source properties,
 * mostly through the shared converter fields, so edits reach the object without extra code.
 * BuildGridItem pairs each header with its editor, and adds a browse button for file and folder
 * strings.
 */
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Shared;
using Shared.Converter;
using Shared.Extension;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Extension;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
namespace Shared.Control
{
    public partial class PropertyControl : UserControl 
    {
        /// <summary>
        /// Matches any run of characters other than digits, '.' and '-'. A match in typed text
        /// means the text is rejected, so '5' and '-' pass and 'a' does not.
        /// </summary>
        private static readonly Regex _regexdnum = new Regex("[^0-9.-]+");
        /// <summary>
        /// Like the pattern above but without '.', so integer boxes refuse a decimal point.
        /// </summary>
        private static readonly Regex _regexinum = new Regex("[^0-9-]+");
        /// <summary>
        /// Backing field for ItemSource. Writing it directly would skip the rebuild that the setter
        /// performs.
        /// </summary>
        private object _ItemSource;
        /// <summary>
        /// Static routed command whose owner type is UserControl. This class does not bind or
        /// execute it itself.
        /// </summary>
        public static RoutedCommand ParseCommand =
            new RoutedCommand("ParseCommand", typeof(System.Windows.Controls.UserControl));
        /// <summary>
        /// Carries the reflected property and the object that owns it, so a button or check box can
        /// read and write that property through reflection. The byte-array buttons fill only
        /// Property and Container. CheckBoxOnChecked also uses Flag as a bit mask.
        /// </summary>
        public class FlagContainer
        {
            public string Name { get; set; }
            public int Flag { get; set; }
            public PropertyInfo Property { get; set; }
            public object Container { get; set; }
        }
        /// <summary>
        /// Tagged onto a browse button so its click handler knows which attribute settings to use
        /// for the dialog and which text box receives the chosen path.
        /// </summary>
        public class ButtonContainer
        {
            public PropertyExtensionAttribute Properties { get; set; }
            public TextBox TargetTextBox { get; set; }
        }
        /// <summary>
        /// Cleared to null by the constructor.
        /// </summary>
        public string FileName { get; set; }
        public object ItemSource
        {
            get
            {
                return this._ItemSource;
            }
            set
            {
                // Uses reference comparison on object, so assigning the same instance again does
                // not rebuild the form. A different instance with equal contents, or any freshly
                // boxed value, does rebuild it.
                if (this._ItemSource != value)
                {
                    this._ItemSource = value;
                    this.DeployPropertyControls();
                }
            }
        }

        /// <summary>
        /// One converter instance of each kind is shared by every binding this control creates,
        /// which is why these live as fields rather than per property.
        /// </summary>
        public DoubleToTextConverter doubleToTextConverter = new DoubleToTextConverter();
        public IntToTextConverter intToTextConverter = new IntToTextConverter();
        public PointToTextConverter pointToTextConverter = new PointToTextConverter();
        public PropertyControl()
        {
            // The control is its own DataContext, so any bindings in its XAML resolve against
            // members of this class, not against ItemSource.
            this.DataContext = this;
            this.FileName = null;
            // The target assembly is set before PrepareDirectories runs. GetExecutingAssembly is
            // the assembly that contains this control's code.
            Directories.SetTargetApplication(System.Reflection.Assembly.GetExecutingAssembly());
            Directories.PrepareDirectories();

            // InitializeComponent must run before DeployPropertyControls, because it creates
            // gridProperties from the XAML. Here ItemSource is still null, so the deploy call
            // returns at once.
            this.InitializeComponent();
            this.DeployPropertyControls();
        }
        /// <summary>
        /// コールバック関数
        /// </summary>
        private object ExitFrames(object obj)
        {
            ((DispatcherFrame)obj).Continue = false;
            // Setting Continue to false above makes a Dispatcher.PushFrame loop that is running
            // this frame return. The null result fits the DispatcherOperationCallback signature.
            return null;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Maps an attribute width to a grid size. NaN gives a 1* star size that takes the
        /// remaining space, 0 gives Auto, and any other value is a fixed pixel size, so 120 gives a
        /// 120 px column or row.
        /// </summary>
        private GridLength DoubleToGridLength(double width)
        {
            if (double.IsNaN(width))
                { return new GridLength(1, GridUnitType.Star); }
            else if(width == 0d) { return GridLength.Auto; }
            else { return new GridLength(width); }
        }
        /// <summary>
        /// Wraps a header and an editor in a small grid whose shape follows the property's
        /// Orientation, and returns it for the caller to place. The caller positions the returned
        /// grid but never its children.
        /// </summary>
        private Grid BuildGridItem(UIElement header, UIElement control,PropertyExtensionAttribute propertyAttribute)
        {
            Grid grid = new Grid();
            grid.Children.Add(control);
            grid.Children.Add(header);
            // Orientation values other than Vertical, Horizontal and Box fall through with no row
            // or column definitions. Both children then share the grid's single implicit cell.
            switch (propertyAttribute.Orientation)
            {
                // Stacks the parts. HeaderWidth sizes the top row and ControlWidth the bottom row,
                // so NaN, 0 and pixel values apply to heights here. No browse button is added in
                // this layout, even for file or folder strings.
                case LayoutOrientation.Vertical:
                    {
                        grid.RowDefinitions.Insert(grid.RowDefinitions.Count, new RowDefinition() { Height = this.DoubleToGridLength(propertyAttribute.HeaderWidth) });
                        grid.RowDefinitions.Insert(grid.RowDefinitions.Count, new RowDefinition() { Height = this.DoubleToGridLength(propertyAttribute.ControlWidth) });
                        Grid.SetColumn(header, 0);
                        Grid.SetColumn(control, 0);
                        Grid.SetRow(header, 0);
                        Grid.SetRow(control, 1);
                        break;
                    }
                case LayoutOrientation.Horizontal:
                case LayoutOrientation.Box:
                    {
                        grid.ColumnDefinitions.Insert(grid.ColumnDefinitions.Count, new ColumnDefinition() { Width = this.DoubleToGridLength(propertyAttribute.HeaderWidth) });
                        grid.ColumnDefinitions.Insert(grid.ColumnDefinitions.Count, new ColumnDefinition() { Width = this.DoubleToGridLength(propertyAttribute.ControlWidth) });
                        // The cast to TextBox below assumes FileName or FolderName is only set on
                        // string properties. On a Boolean, for example, the CheckBox editor would
                        // fail the cast.
                        if (propertyAttribute.StringType == StringType.FileName || propertyAttribute.StringType == StringType.FolderName)
                        {
                            ButtonContainer buttonContainer = new ButtonContainer();
                            Button button = new Button();
                            button.Content = propertyAttribute.CommandTitle;
                            // The click handler finds its settings and target through the Tag set
                            // below, not through closures, so the same handler serves every browse
                            // button.
                            button.Click += this.ButtonOnClick;
                            buttonContainer.Properties = propertyAttribute;
                            buttonContainer.TargetTextBox = (TextBox)control;
                            button.Tag = buttonContainer;
                            grid.Children.Add(button);
                            // The third column is Auto-sized, so the button takes its natural
                            // width while the header and editor keep the widths from the
                            // attribute.
                            grid.ColumnDefinitions.Insert(grid.ColumnDefinitions.Count, new ColumnDefinition() { Width = GridLength.Auto });
                            Grid.SetColumn(header, 0);
                            Grid.SetColumn(control, 1);
                            Grid.SetColumn(button, 2);
                            Grid.SetRow(header, 0);
                            Grid.SetRow(control, 0);
                            Grid.SetRow(button, 0);
                        }
                        else
                        {
                            Grid.SetColumn(header, 0);
                            Grid.SetColumn(control, 1);
                            Grid.SetRow(header, 0);
                            Grid.SetRow(control, 0);
                        }
                        break;
                    }
            }
            return grid;
        }

        /// <summary>
        /// Opens a file or folder picker for the browse button built in BuildGridItem and writes
        /// the chosen path into the paired text box. That text box's own binding carries the value
        /// to the source property.
        /// </summary>
        private void ButtonOnClick(object sender, RoutedEventArgs e)
        {
            ButtonContainer buttonContainer = (ButtonContainer)((Button)sender).Tag;

            if (buttonContainer.Properties.StringType == StringType.FileName)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // The dialog accepts only an existing file in an existing folder. Its title,
                // default extension and filter all come from the property's attribute.
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.Title = buttonContainer.Properties.ActionTitle;
                openFileDialog.DefaultExt = buttonContainer.Properties.DefaultExtension;
                openFileDialog.Filter = buttonContainer.Properties.Filter;
                openFileDialog.Multiselect = false;
                openFileDialog.RestoreDirectory = true;
                // ShowDialog returns a nullable bool, and it is cast straight to bool here. Cancel
                // yields false and leaves the text unchanged.
                if ((bool)openFileDialog.ShowDialog())
                {
                    buttonContainer.TargetTextBox.Text = openFileDialog.FileName;
                }
            }
            else if (buttonContainer.Properties.StringType == StringType.FolderName)
            {
                // The folder picker comes from the Windows API Code Pack because the Win32
                // OpenFileDialog used above cannot pick folders. The using block disposes it after
                // the choice.
                using (var dlg = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog())
                {
                    dlg.IsFolderPicker = true;
                    dlg.EnsurePathExists = true;
                    dlg.RestoreDirectory = true;
                    dlg.Title = buttonContainer.Properties.ActionTitle;
                    // The text is written only when the user confirms and the folder differs from
                    // the current text, so re-picking the same folder triggers no change.
                    if (dlg.ShowDialog() == CommonFileDialogResult.Ok && buttonContainer.TargetTextBox.Text != dlg.FileName)
                    {
                        buttonContainer.TargetTextBox.Text = dlg.FileName;
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the whole form from ItemSource. It keeps two running row counters: rowIndex for
        /// rows of gridProperties, and rowLayoutIndex for rows inside the currently open group box.
        /// groupGrid and groupBox stay set while properties belong to an open group.
        /// </summary>
        private void DeployPropertyControls()
        {
            PropertyExtensionAttribute attribute = null;
            GroupBox groupBox = null;
            Grid groupGrid = null;
            int rowIndex = 0;
            int rowLayoutIndex = 0;
            // A null source leaves gridProperties exactly as it is, with no clearing.
            if (this.ItemSource == null)
            {
                return;
            }
            this.gridProperties.Children.Clear();
            // Non-public properties are reflected too. Only properties that can be both read and
            // written and that carry a PropertyExtensionAttribute get controls below.
            MemberInfo[] pis = this.ItemSource.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The ItemSource type may carry a PropertyExtensionAttribute; without one the
            // attribute is null and the class-level settings below are skipped.
            attribute = this.ItemSource.GetType().GetCustomAttributes<PropertyExtensionAttribute>().FirstOrDefault();

            this.gridProperties.RowDefinitions.Clear();

            // A class-level ControlWidth fixes the width of the whole property grid. NaN leaves
            // that width alone.
            if (attribute != null && !double.IsNaN(attribute.ControlWidth))
            {
                this.gridProperties.Width = attribute.ControlWidth;
            }
            foreach (PropertyInfo pi in pis.Where(f => f.MemberType == MemberTypes.Property))
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    string header;
                    string content;
                    string tooltip = null;
                    TextBlock textBlock;
                    PropertyExtensionAttribute propertyAttribute = Attribute.GetCustomAttribute(pi, typeof(PropertyExtensionAttribute)) as PropertyExtensionAttribute;
                    DescriptionAttribute propertyDescription = Attribute.GetCustomAttribute(pi, typeof(DescriptionAttribute)) as DescriptionAttribute;
                    // A property without the attribute, or with IsHidden set, produces no controls
                    // and advances no row counter.
                    if (propertyAttribute != null && !propertyAttribute.IsHidden)
                    {
                        // Header
                        if (!string.IsNullOrEmpty(propertyAttribute.Header))
                        {
                            header = propertyAttribute.Header;
                        }
                        else
                        {
                            header = pi.Name;
                        }
                        textBlock = new TextBlock();
                        // The colon is appended here, so a property named Width with no Header
                        // shows "Width :".
                        textBlock.Text = header + " :";
                        textBlock.HorizontalAlignment = HorizontalAlignment.Right;
                        textBlock.VerticalAlignment = VerticalAlignment.Top;
                        // Content
                        if (!string.IsNullOrEmpty(propertyAttribute.Content))
                        {
                            // Content is used only as the caption of a Boolean's check box. Other
                            // editors ignore it.
                            content = propertyAttribute.Content;
                        }
                        else
                        {
                            content = pi.Name;
                        }
                        // TOOL TIP
                        if (propertyDescription != null && !string.IsNullOrEmpty(propertyDescription.Description))
                        {
                            tooltip = propertyDescription.Description;
                        }
                        else if (!string.IsNullOrWhiteSpace(propertyAttribute?.Tooltip))
                        {
                            tooltip = propertyAttribute?.Tooltip;
                        }
                        else if (!string.IsNullOrWhiteSpace(propertyAttribute?.Description))
                        {
                            tooltip = propertyAttribute?.Description;
                        }else
                        {
                            tooltip = null;
                        }

                        // グループ化を終了する処理
                        if (propertyAttribute != null && propertyAttribute.IsGroup && !propertyAttribute.IsMember)
                        {
                            groupGrid = null;
                            groupBox = null;
                        }
                        // Two Auto rows are added for every visible property, although most cases
                        // advance the counter by only one. Auto rows with no children collapse to
                        // zero height, so the extras take no space. When a group header runs,
                        // groupBox was just reset, so its rows go to gridProperties.
                        if (groupBox != null)
                        {
                            groupGrid.RowDefinitions.Insert(groupGrid.RowDefinitions.Count, new RowDefinition() { Height = GridLength.Auto });
                            groupGrid.RowDefinitions.Insert(groupGrid.RowDefinitions.Count, new RowDefinition() { Height = GridLength.Auto });
                        }
                        else
                        {
                            this.gridProperties.RowDefinitions.Insert(this.gridProperties.RowDefinitions.Count, new RowDefinition() { Height = GridLength.Auto });
                            this.gridProperties.RowDefinitions.Insert(this.gridProperties.RowDefinitions.Count, new RowDefinition() { Height = GridLength.Auto });
                        }
                        // A separator property produces no editor. It is skipped entirely when the
                        // class-level attribute uses Box orientation.
                        if (propertyAttribute != null && propertyAttribute.IsSeparator)
                        {
                            if (attribute == null || attribute.Orientation != LayoutOrientation.Box)
                            {
                                Separator separator = new Separator();
                                separator.BorderThickness = new Thickness(0.5);
                                separator.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.LightGray);
                                Grid.SetColumn(separator, 1);
                                Grid.SetRow(separator, rowIndex);
                                this.gridProperties.Children.Add(separator);
                                rowIndex++;
                            }
                        }
                        else if (propertyAttribute != null && propertyAttribute.IsGroup && !propertyAttribute.IsMember)
                        {
                            // In Box orientation a group header opens a GroupBox in column 0 of
                            // gridProperties. Following member properties are placed in its inner
                            // grid, with rowLayoutIndex restarting at 0.
                            if (propertyAttribute.Orientation == LayoutOrientation.Box)
                            {
                                rowLayoutIndex = 0;
                                groupGrid = new Grid();
                                groupBox = new GroupBox() { Header = header };
                                if (!double.IsNaN(propertyAttribute.ControlWidth))
                                {
                                    groupBox.Width = propertyAttribute.ControlWidth;
                                }
                                this.gridProperties.Children.Add(groupBox);
                                Grid.SetColumn(groupBox, 0);
                                Grid.SetRow(groupBox, rowIndex);
                                // groupGrid gets no column definitions. The column 1 set on its
                                // children therefore falls back to its only implicit column.
                                groupBox.Content = groupGrid;
                                rowIndex++;
                            }
                            else
                            {
                                // In other orientations a group header is drawn as a separator
                                // spanning both columns, followed by the header text on the next
                                // row. That uses both rows inserted above, so rowIndex advances by
                                // two.
                                Separator separator = new Separator();
                                separator.BorderThickness = new Thickness(0.5);
                                separator.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.LightGray);
                                Grid.SetColumn(separator, 0);
                                Grid.SetRow(separator, rowIndex);
                                Grid.SetColumnSpan(separator, 2);
                                this.gridProperties.Children.Add(separator);
                                rowIndex++;
                                this.gridProperties.Children.Add(textBlock);
                                Grid.SetColumn(textBlock, 0);
                                Grid.SetRow(textBlock, rowIndex);
                                rowIndex++;
                            }
                        }
                        else
                        {

                            // Each editor below goes into column 1 of the open group grid if there
                            // is one, otherwise gridProperties. Its row comes from whichever
                            // counter matches that grid.
                            Type propertyType = pi.PropertyType;

                            // Dispatch is on the CLR type's short name, so "Int32" and "Int64"
                            // share a case. Every Nullable<T> arrives as "Nullable`1", and its
                            // initial value is shown as text whatever T is.
                            switch (propertyType.Name)
                            {
                                case "Boolean":
                                    {
                                        CheckBox check = new CheckBox();
                                        check.Content = content;

                                        check.ToolTip = tooltip;
                                        // The binding set below replaces this local value once it
                                        // resolves. IsChecked binds two-way by default, so clicks
                                        // write back to the property.
                                        check.IsChecked = (bool?)pi.GetValue(this.ItemSource);
                                        Grid grid = this.BuildGridItem(textBlock, check, propertyAttribute);
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(grid);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(grid);
                                        }
                                        Grid.SetColumn(grid, 1);
                                        Grid.SetRow(grid, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        check.SetBinding(CheckBox.IsCheckedProperty, new Binding(pi.Name) { Source = this.ItemSource});
                                    }
                                    break;
                                case "String":
                                    {
                                        TextBox textBox = new TextBox();
                                        textBox.ToolTip = tooltip;
                                        // TextBox.Text binds two-way and, by default, updates its
                                        // source only when the box loses focus. Typing in a string
                                        // box does not reach the object on each keystroke.
                                        textBox.Text = (string)pi.GetValue(this.ItemSource);
                                        Grid grid = this.BuildGridItem(textBlock, textBox,propertyAttribute);
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(grid);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(grid);
                                        }
                                        Grid.SetColumn(grid, 1);
                                        Grid.SetRow(grid, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        textBox.SetBinding(TextBox.TextProperty, new Binding(pi.Name) { Source = this.ItemSource});
                                    }
                                    break;
                                case "Double":
                                    {
                                        TextBox textBox = new TextBox();
                                        // The preview handler rejects typed characters before they
                                        // enter the box. It checks each input on its own, so text
                                        // such as "1..2" is not prevented.
                                        textBox.PreviewTextInput += TextBox_PreviewDoubleTextInput;
                                        textBox.ToolTip = tooltip;
                                        textBox.Text = ((double)pi.GetValue(this.ItemSource)).ToString();
                                        Grid grid = this.BuildGridItem(textBlock, textBox,propertyAttribute);
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(grid);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(grid);
                                        }
                                        Grid.SetColumn(grid, 1);
                                        Grid.SetRow(grid, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        // The PropertyChanged trigger pushes each accepted
                                        // keystroke through doubleToTextConverter to the source at
                                        // once.
                                        textBox.SetBinding(TextBox.TextProperty, new Binding(pi.Name) { Source = this.ItemSource, Converter = this.doubleToTextConverter, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
                                    }
                                    break;
                                case "Int32":
                                case "Int64":
                                    {
                                        TextBox textBox = new TextBox();
                                        textBox.PreviewTextInput += TextBox_PreviewIntTextInput;
                                        textBox.ToolTip = tooltip;
                                        // Int32 and Int64 values are both widened to Int64 for the
                                        // initial text.
                                        textBox.Text = Convert.ToInt64(pi.GetValue(this.ItemSource)).ToString();
                                        if(!double.IsNaN(propertyAttribute.ControlWidth))
                                        {
                                            // The text box is made 7 px narrower than
                                            // ControlWidth, so a ControlWidth of 100 gives a 93 px
                                            // box.
                                            textBox.Width = propertyAttribute.ControlWidth-7d;
                                        }
                                        Grid grid = this.BuildGridItem(textBlock, textBox, propertyAttribute);
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(grid);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(grid);
                                        }
                                        Grid.SetColumn(grid, 1);
                                        Grid.SetRow(grid, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        textBox.SetBinding(TextBox.TextProperty, new Binding(pi.Name) { Source = this.ItemSource, Converter = this.intToTextConverter, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
                                    }
                                    break;
                                case "Point":
                                    {
                                        TextBox textBox = new TextBox();
                                        Point point = (Point)pi.GetValue(this.ItemSource);
                                        // Shown as "X,Y", so Point(3, 4.5) appears as "3,4.5". The
                                        // numbers use the current culture's format.
                                        textBox.Text = string.Format("{0},{1}", point.X, point.Y);
                                        Grid grid = BuildGridItem(textBlock, textBox, propertyAttribute);
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(grid);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(grid);
                                        }
                                        Grid.SetColumn(grid, 1);
                                        Grid.SetRow(grid, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        textBox.SetBinding(TextBox.TextProperty, new Binding(pi.Name) { Source = this.ItemSource, Converter = this.pointToTextConverter});
                                    }
                                    break;
                                case "Nullable`1":
                                    {
                                        TextBox textBox = new TextBox();
                                        // Nullable properties get a bare text box with no header
                                        // grid, so no label is shown beside them. A null value
                                        // becomes an empty string through Convert.ToString.
                                        textBox.Text = Convert.ToString(pi.GetValue(this.ItemSource));
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(textBox);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(textBox);
                                        }
                                        Grid.SetColumn(textBox, 1);
                                        Grid.SetRow(textBox, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        // doubleToTextConverter serves here whatever the
                                        // nullable's inner type is.
                                        textBox.SetBinding(TextBox.TextProperty, new Binding(pi.Name) { Source = this.ItemSource, Converter = this.doubleToTextConverter});
                                    }
                                    break;
                                case "Byte[]":
                                    {
                                        StackPanel sp = new StackPanel();
                                        sp.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        byte[] bytes = (byte[])pi.GetValue(this.ItemSource);
                                        if (bytes != null)
                                        {
                                            // The header text is replaced by the payload size.
                                            // 1234567 bytes shows as "1,234,567" where the culture
                                            // groups digits with commas.
                                            textBlock.Text = string.Format("サイズ：{0:#,#} bytes", bytes.Length);
                                        }
                                        else
                                        {
                                            textBlock.Text = string.Format("サイズ：n/a");
                                        }
                                        Button uploadButton = new Button();
                                        uploadButton.Content = "アップロード";
                                        uploadButton.Width = 70;
                                        uploadButton.Click += ButtonUploadOnClick;
                                        Button removeButton = new Button();
                                        removeButton.Content = "削除";
                                        removeButton.Width = 70;
                                        removeButton.Click += ButtonClearOnClick;
                                        StackPanel buttonPanel = new StackPanel();
                                        buttonPanel.Orientation = Orientation.Horizontal;
                                        // Both buttons share this container. Their handlers set
                                        // the property through reflection and then rebuild the
                                        // form, which refreshes the size shown above.
                                        FlagContainer flag = new FlagContainer();
                                        flag.Property = pi;
                                        flag.Container = this.ItemSource;
                                        uploadButton.Tag = flag;
                                        removeButton.Tag = flag;
                                        buttonPanel.Children.Add(uploadButton);
                                        buttonPanel.Children.Add(removeButton);
                                        sp.Children.Add(textBlock);
                                        sp.Children.Add(buttonPanel);
                                        if (groupGrid != null)
                                        {
                                            groupGrid.Children.Add(sp);
                                        }
                                        else
                                        {
                                            this.gridProperties.Children.Add(sp);
                                        }
                                        Grid.SetColumn(sp, 1);
                                        Grid.SetRow(sp, groupGrid == null ? rowIndex : rowLayoutIndex);
                                    }
                                    break;
                                // Color properties get no control. The row counter after the
                                // switch still advances, leaving an empty Auto row.
                                case "Color":
                                    {

                                    }
                                    break;
                                default:
                                    // Non-enum types that reach the default case also get no
                                    // control, yet still advance the counter.
                                    if (propertyType.BaseType.Name == "Enum")
                                    {
                                        StackPanel stackPanel = null;
                                        WrapPanel wrapPanel = null;
                                        // One converter instance is created per enum property and
                                        // shared by all of that property's check boxes.
                                        IValueConverter bitValueConverter = new BitValueConverter();
                                        if (propertyAttribute.Layout == typeof(WrapPanel))
                                        {
                                            wrapPanel = new WrapPanel();
                                        }
                                        else
                                        {
                                            stackPanel = new StackPanel();
                                            if (propertyAttribute.Orientation == LayoutOrientation.Vertical)
                                            {
                                                stackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                                            }
                                            else
                                            {
                                                stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                            }
                                        }
                                        // Every value of the enum must carry an
                                        // EnumExtensionAttribute, because GetAttribute's result is
                                        // dereferenced without a check. Its Control type decides
                                        // whether the value becomes a radio button, a check box,
                                        // or nothing.
                                        Array values = Enum.GetValues(propertyType);
                                        foreach (object value in values)
                                        {
                                            EnumExtensionAttribute enumAttribute = ((Enum)value).GetAttribute<EnumExtensionAttribute>();
                                            if (enumAttribute.Control == typeof(RadioButton))
                                            {
                                                // Radio buttons placed in the same panel without a
                                                // GroupName act as one exclusive group, so checking
                                                // one clears the others.
                                                RadioButton radioButton = new RadioButton();
                                                radioButton.Content = enumAttribute.Name;
                                                radioButton.ToolTip = enumAttribute.DisplayName;
                                                // Unboxing to int requires the enum's underlying
                                                // type to be int. A byte or long based enum would
                                                // fail this cast.
                                                if ((int)pi.GetValue(this.ItemSource) == (int)value)
                                                {
                                                    radioButton.IsChecked = true;
                                                }
                                                else
                                                {
                                                    radioButton.IsChecked = false;
                                                }
                                                // With a StackPanel and a set ControlWidth, the
                                                // width is split evenly over all enum values,
                                                // including values that produced no control. For
                                                // example, 300 px over 3 values gives 100 px each.
                                                // Otherwise ItemWidth applies if it is set.
                                                if (!double.IsNaN(propertyAttribute.ControlWidth) && stackPanel != null)
                                                {
                                                    radioButton.Width = propertyAttribute.ControlWidth / values.Length;
                                                }
                                                else if(!double.IsNaN(propertyAttribute.ItemWidth))
                                                {
                                                    radioButton.Width = propertyAttribute.ItemWidth;
                                                }
                                                // The path given to this constructor is replaced two
                                                // lines down by the property name. EnumConverter
                                                // then compares the property against
                                                // ConverterParameter, which holds this value as the
                                                // enum type.
                                                Binding binding = new Binding(value.ToString());
                                                binding.Source = this.ItemSource;
                                                binding.Path = new PropertyPath(pi.Name);
                                                binding.Converter = new Shared.Converter.EnumConverter();
                                                binding.ConverterParameter = Enum.ToObject(propertyType, value);
                                                binding.ValidatesOnNotifyDataErrors = false;
                                                radioButton.SetBinding(RadioButton.IsCheckedProperty, binding);
                                                // Exactly one of the two panels exists, so the
                                                // null-conditional calls add the button to whichever
                                                // one was built.
                                                stackPanel?.Children.Add(radioButton);
                                                wrapPanel?.Children.Add(radioButton);
                                            }
                                            else if (enumAttribute.Control == typeof(CheckBox))
                                            {
                                                CheckBox checkBox = new CheckBox();
                                                checkBox.Content = enumAttribute.Name;
                                                checkBox.ToolTip = enumAttribute.DisplayName;
                                                // A check box is checked when the property shares
                                                // any bit with this value. For example, a property
                                                // of 5 with a value of 4 gives 4 and is checked,
                                                // while a value of 2 gives 0 and is not. A value of
                                                // 0 is never checked.
                                                if ((((int)pi.GetValue(this.ItemSource)) & (int)value) > 0)
                                                {
                                                    checkBox.IsChecked = true;
                                                }
                                                else
                                                {
                                                    checkBox.IsChecked = false;
                                                }
                                                if (!double.IsNaN(propertyAttribute.ControlWidth) && stackPanel != null)
                                                {
                                                    checkBox.Width = propertyAttribute.ControlWidth / values.Length;
                                                }
                                                else if (!double.IsNaN(propertyAttribute.ItemWidth))
                                                {
                                                    checkBox.Width = propertyAttribute.ItemWidth;
                                                }
                                                //bit単位(BitValueConverter)
                                                Binding binding = new Binding(value.ToString());
                                                binding.Source = ItemSource;
                                                binding.Converter = bitValueConverter;
                                                binding.ConverterParameter = Enum.ToObject(propertyType, value);
                                                // TwoWay is set explicitly so that toggling a box
                                                // lets BitValueConverter turn this value's bit on or
                                                // off in the bound property.
                                                binding.Mode = BindingMode.TwoWay;
                                                binding.Path = new PropertyPath(pi.Name);
                                                binding.ValidatesOnNotifyDataErrors = false;
                                                checkBox.SetBinding(CheckBox.IsCheckedProperty, binding);
                                                stackPanel?.Children.Add(checkBox);
                                                wrapPanel?.Children.Add(checkBox);
                                            }
                                        }
                                        // This branch is reached only when IsMember is also set,
                                        // because IsGroup without IsMember was already handled
                                        // above as a group header.
                                        if (propertyAttribute.IsGroup)
                                        {
                                            // With IsGroup set on an enum property, the enum type
                                            // itself must carry an EnumExtensionAttribute, whose
                                            // Name becomes the box header. The StackPanel or the
                                            // WrapPanel, whichever the layout built, is placed in it.
                                            GroupBox enumGroupBox = new GroupBox() { Header = propertyType.GetCustomAttribute<EnumExtensionAttribute>().Name };
                                            // The cast to Panel gives both operands of ?? a common
                                            // type, so whichever panel was built becomes the group
                                            // box content.
                                            enumGroupBox.Content = (Panel)stackPanel ?? wrapPanel;
                                            if (groupGrid != null)
                                            {
                                                groupGrid.Children.Add(enumGroupBox);
                                            }
                                            else
                                            {
                                                this.gridProperties.Children.Add(enumGroupBox);
                                            }
                                            Grid.SetColumn(enumGroupBox, 1);
                                            Grid.SetRow(enumGroupBox, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        }
                                        else
                                        {
                                            Grid grid;
                                            if (stackPanel != null)
                                            {
                                                grid = this.BuildGridItem(textBlock, stackPanel, propertyAttribute);
                                            }
                                            else
                                            {
                                                grid = this.BuildGridItem(textBlock, wrapPanel, propertyAttribute);
                                            }

                                            if (groupGrid != null)
                                            {
                                                groupGrid.Children.Add(grid);
                                            }
                                            else
                                            {
                                                this.gridProperties.Children.Add(grid);
                                            }
                                            Grid.SetColumn(grid, 1);
                                            Grid.SetRow(grid, groupGrid == null ? rowIndex : rowLayoutIndex);
                                        }
                                    }
                                    break;
                            }
                            // The counter advances for the grid the property was placed in, even
                            // when the case built nothing.
                            if (groupGrid != null)
                            {
                                rowLayoutIndex++;
                            }
                            else
                            {
                                rowIndex++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when the text contains any character the double filter forbids, so a true
        /// result means the input is rejected.
        /// </summary>
        private static bool IsDoubleText(string text)
        {
            return _regexdnum.IsMatch(text);
        }

        /// <summary>
        /// Setting Handled stops the typed text from reaching the box. Characters such as digits,
        /// '.' and '-' pass through.
        /// </summary>
        private void TextBox_PreviewDoubleTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = IsDoubleText(e.Text);
        }

        /// <summary>
        /// Returns true when the text contains anything other than digits and '-', which the
        /// integer box then rejects.
        /// </summary>
        private static bool IsIntText(string text)
        {
            return _regexinum.IsMatch(text);
        }

        private void TextBox_PreviewIntTextInput(object sender, TextCompositionEventArgs e)
        {
            // Length is checked on the text before this input. "12345678" (8 characters) still
            // accepts a ninth digit, and from then on all typing is refused. Nine digits at most
            // is 999,999,999, which stays within Int32.
            if (!String.IsNullOrWhiteSpace(((TextBox)sender).Text) && ((TextBox)sender).Text.Length > 8)
            {
                e.Handled = true;
                return;
            }
            e.Handled = IsIntText(e.Text);
        }
        private void ButtonClearOnClick(object sender, RoutedEventArgs e)
        {
            // The Tag holds the FlagContainer created for a byte-array property. Setting null
            // makes the size header show "n/a" after the rebuild.
            FlagContainer flag = (FlagContainer)((Button)sender).Tag;
            flag.Property.SetValue(flag.Container, null);
            // The rebuild discards every control, including the button that was clicked, and binds
            // fresh ones to the same source.
            this.DeployPropertyControls();
        }
        private void ButtonUploadOnClick(object sender, RoutedEventArgs e)
        {
            FlagContainer flag = (FlagContainer)((Button)sender).Tag;
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false; //複数ファイルの選択を可能にするか
            openFileDialog.DefaultExt = ".jpg";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.FilterIndex = 1;
            // The filter offers JPG, PNG, BMP and all files, with JPG preselected by FilterIndex
            // 1. The chosen file is read whole, whatever its type.
            openFileDialog.Filter = "JPGファイル(.jpeg)|*.jpg|PNGファイル(.png)|*.png|BMPファイル(.bmp)|*.bmp|全てのファイル(*.*)|*.*";

            var result = openFileDialog.ShowDialog();

            if (result == true) //OKボタンがクリックされたとき
            {
                // The entire file is loaded into memory as the property's new byte array before
                // the form is rebuilt to show the new size.
                flag.Property.SetValue(flag.Container, File.ReadAllBytes(openFileDialog.FileName));
                this.DeployPropertyControls();
            }
        }
        /// <summary>
        /// Keeps one bit of an int-valued flags property in step with a check box whose Tag is a
        /// FlagContainer carrying that bit in Flag.
        /// </summary>
        private void CheckBoxOnChecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;

            FlagContainer flag = (FlagContainer)checkbox.Tag;
            // The property's value must unbox to int, as for the enum reads above.
            int value = (int)flag.Property.GetValue(flag.Container);

            // The bit is cleared first and then set again only when checked. For example, with 6
            // and Flag 2, an unchecked box gives 4 and a checked box gives 6. IsChecked.Value
            // requires the box not to be in the indeterminate null state.
            value &= ~flag.Flag;

            if (checkbox.IsChecked.Value)
            {
                value |= flag.Flag;
            }

            flag.Property.SetValue(flag.Container, value);
        }
    }
}
