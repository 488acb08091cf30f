/*
 * Lists the image formats offered for choice, each tagged with EnumExtension attributes giving a
 * name, a display name and RadioButton as its control type.
 */
using Shared.Extension;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace System.Windows.Media.Imaging.Extension
{
    /// <summary>
    /// This attribute names and labels the set of formats as a whole.
    /// </summary>
    [EnumExtension(Name = "フォーマット", DisplayName = "画像フォーマット")]
    public enum PictureFormat
    {
        [EnumExtension(Name = "PNG", DisplayName = "PNGフォーマット", Control = typeof(RadioButton))]
        PNG = 0,
        [EnumExtension(Name = "JPEG", DisplayName = "JPEGフォーマット", Control = typeof(RadioButton))]
        JPG = 1,
        [EnumExtension(Name = "TIFF", DisplayName = "TIFFフォーマット", Control = typeof(RadioButton))]
        TIF = 2,
        [EnumExtension(Name = "GIFF", DisplayName = "GIFフォーマット", Control = typeof(RadioButton))]
        GIF = 3,
        [EnumExtension(Name = "BMP", DisplayName = "BMPフォーマット", Control = typeof(RadioButton))]
        BMP = 4
    }
}
