/*
 * Enums for layout direction and for what a string holds: plain text, a file name or a folder
 * name.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls.Extension
{
    public enum LayoutOrientation
    {
        Vertical = 0,
        Horizontal = 1,
        /// <summary>
        /// Box has no explicit value and takes 2.
        /// </summary>
        Box
    }
    public enum StringType
    {
        Plain = 0,
        FileName = 1,
        FolderName = 2
    }
}
