/*
 * QR code print element with ZXing error correction level, scale, version and an auto-format flag.
 */
using System;
using System.Windows;
using ZXing.QrCode.Internal;


namespace Shared.Print {
    public class QRCodeFormat : BasePrintFormat {
        public bool AutoFormat { get; set; }
        public ErrorCorrectionLevel CorrectionLevel { get; set; }
        public int Scale { get; set; }
        public int Version { get; set; }
    }

}
