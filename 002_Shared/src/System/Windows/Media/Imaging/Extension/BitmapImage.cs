/*
 * Encodes WPF bitmaps to PNG, GIF, TIFF, JPEG or BMP streams and byte arrays, decodes byte arrays
 * back into bitmap images, and copies raw pixels out of writable and rendered bitmaps. JPEG output
 * from ToStream carries metadata built by CreateBitmapMetadata. That metadata includes the
 * foreground window's title, read through WindowHelper at the moment of encoding.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace System.Windows.Media.Imaging.Extension
{
    public static class FormatConvertedBitmapExtension
    {
        /// <summary>
        /// The bytes are whatever ToStream writes. A format with no case in ToStream gives an empty
        /// array.
        /// </summary>
        public static Byte[] ToByteArray(this FormatConvertedBitmap image, PictureFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.ToStream(ms, format);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Each encoder holds a single frame made from the image. Only PNG is interlaced and only
        /// JPEG gets metadata.
        /// </summary>
        public static void ToStream(this FormatConvertedBitmap image, Stream stream, PictureFormat format)
        {
            switch (format)
            {
                case PictureFormat.PNG:
                    var ppencoder = new PngBitmapEncoder()
                    {
                        Interlace = PngInterlaceOption.On,
                        Frames = { BitmapFrame.Create(image) },

                    };
                    ppencoder.Save(stream);
                    break;
                case PictureFormat.GIF:
                    var gencoder = new GifBitmapEncoder()
                    {
                        Frames = { BitmapFrame.Create(image) },
                    };
                    gencoder.Save(stream);
                    break;
                case PictureFormat.TIF:
                    var tencoder = new TiffBitmapEncoder()
                    {
                        Frames = { BitmapFrame.Create(image) },
                    };
                    tencoder.Save(stream);
                    break;
                case PictureFormat.JPG:
                    var jencoder = new JpegBitmapEncoder()
                    {
                        Frames = { BitmapFrame.Create(image, null,CreateBitmapMetadata(format), null) },
                    };
                  
                    jencoder.Save(stream);
                    break;
                case PictureFormat.BMP:
                    var mencoder = new BmpBitmapEncoder()
                    {
                        Frames = { BitmapFrame.Create(image) },
                    };
                    mencoder.Save(stream);
                    break;
            }
        }
        static BitmapMetadata CreateBitmapMetadata(PictureFormat format)
        {
            // The metadata container format is the enum name in lower case, such as "jpg".
            BitmapMetadata bitmapdata = new BitmapMetadata(format.ToString().ToLower());
            if (format == PictureFormat.JPG)
            {
                // For JPEG, four values go into the app1 IFD: two fixed strings, the foreground
                // window title (null when WindowHelper finds none), and the current local time in
                // yyyy:MM:dd HH:mm:ss form.
                bitmapdata.SetQuery("/app1/ifd/{ushort=271}", "Dalveria Corporation");
                bitmapdata.SetQuery("/app1/ifd/{ushort=305}", "Clipboard Manager");
                bitmapdata.SetQuery("/app1/ifd/{ushort=270}", WindowHelper.GetActiveWindowTitle());
                bitmapdata.SetQuery("/app1/ifd/{ushort=36867}", DateTime.Now.ToString("yyyy:MM:dd HH:mm:ss"));
            }
            return bitmapdata;
        }
    }
    public static class WritableImageExtension
    {
        /// <summary>
        /// Round-trips through an in-memory PNG to produce a frozen BitmapImage.
        /// </summary>
        public static BitmapImage ToBitmapImage(this WriteableBitmap wbm)
        {
            BitmapImage bmImage = new BitmapImage();
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                var ppencoder = new PngBitmapEncoder()
                {
                    Frames = { BitmapFrame.Create(wbm) },
                };
                ppencoder.Save(stream);
                // Save leaves the stream at its end, and without rewinding the image would read no
                // data.
                stream.Position = 0;
                bmImage.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the using block disposes the stream.
                bmImage.CacheOption = BitmapCacheOption.OnLoad;
                bmImage.StreamSource = stream;
                bmImage.EndInit();
                // Once frozen, the image can be used from threads other than the one that created
                // it.
                bmImage.Freeze();
            }
            return bmImage;
        }
    }
    public static class BitmapImageExtension
    {
        /// <summary>
        /// OnLoad makes EndInit read all the bytes before the stream is disposed. Unlike
        /// ToBitmapImage, the result is not frozen.
        /// </summary>
        public static BitmapImage FromByteArray(this byte[] array)
        {
            using (System.IO.MemoryStream byteStream = new System.IO.MemoryStream(array))
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = byteStream;
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                return bitmap;
            }
        }
        /// <summary>
        /// Re-encodes as JPEG whatever the image's source format was, so the bytes are lossy.
        /// </summary>
        public static Byte[] ToByteArray(this BitmapImage image)
        {
            Byte[] byteArray;
            BitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                byteArray = ms.ToArray();
            }
            return byteArray;
        }
    }
    public static class WritableBitmapExtension
    {
        /// <summary>
        /// Returns the raw pixel bytes in the bitmap's own pixel format, with no header. A null or
        /// zero-sized bitmap gives null.
        /// </summary>
        public static byte[] ConvertToByteArray(this System.Windows.Media.Imaging.WriteableBitmap renderTarget)
        {
            if (renderTarget == null || renderTarget.PixelHeight == 0 || renderTarget.PixelWidth == 0) return null;

            // Rows are packed with no padding. A 100-pixel-wide 32-bit bitmap has a stride of 100
            // * 32 / 8 = 400 bytes, and 300 rows need 120000 bytes.
            var stride = renderTarget.PixelWidth * (int)renderTarget.Format.BitsPerPixel / 8;
            var pixels = new byte[stride * (int)renderTarget.PixelHeight];

            renderTarget.CopyPixels(pixels, stride, 0);

            return pixels;
        }
        /// <summary>
        /// Same as the WriteableBitmap overload, for a rendered bitmap.
        /// </summary>
        public static byte[] ConvertToByteArray(this RenderTargetBitmap renderTarget)
        {
            if (renderTarget == null || renderTarget.PixelHeight == 0 || renderTarget.PixelWidth == 0) return null;

            var stride = renderTarget.PixelWidth * (int)renderTarget.Format.BitsPerPixel / 8;
            var pixels = new byte[stride * (int)renderTarget.PixelHeight];

            renderTarget.CopyPixels(pixels, stride, 0);

            return pixels;
        }
    }
}
