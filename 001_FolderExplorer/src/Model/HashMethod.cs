/*
 * The hash algorithm choice, one value at a time. It is not a flag set, and each member is tied to
 * a RadioButton, so the options are mutually exclusive.
 */
using System.Windows.Controls;
using Shared.Extension;

namespace FolderExplorer.Model
{
    [EnumExtension(Name = "ハッシュアルゴリズム", DisplayName = "ハッシュアルゴリズム")]
    public enum HashMethod
    {
        /// <summary>
        /// NA is the first member and so has value 0; default(HashMethod) therefore means no hash
        /// is computed.
        /// </summary>
        [EnumExtension(Name = "NA", DisplayName = "計算しない",
            Control = typeof(RadioButton))]
        NA,

        [EnumExtension(Name = "MD5", DisplayName = "MD5",
            Control = typeof(RadioButton))]
        MD5,

        [EnumExtension(Name = "SHA1", DisplayName = "SHA1",
            Control = typeof(RadioButton))]
        SHA1,

        [EnumExtension(Name = "SHA256", DisplayName = "SHA256",
            Control = typeof(RadioButton))]
        SHA256,
    }
}
