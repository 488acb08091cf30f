/*
 * Print element for an image, holding a file path and raw image bytes.
 */
using System.Windows;


namespace Shared.Print {
    public class ImageFormat : BasePrintFormat {
        public string FilePath { get; set; }
        public byte[] ImageData { get; set; }
    }
}
