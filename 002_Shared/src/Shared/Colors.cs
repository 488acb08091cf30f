/*
 * Supplies WPF Color values three ways: a named list parsed from a text resource embedded in this
 * assembly, a generated grid of 1000 opaque colors, and a fixed set of named colors under Flat.
 * The members share no state. Every property getter builds its result again on each access, so
 * reading one in a loop repeats the parsing or generation each time. Each read also returns a new
 * array of new items, which callers may change without affecting later reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;

namespace Shared
{
    /// <summary>
    /// 色
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// Pairs a color with a display name. AllColors leaves Name empty, while DefaultColors
        /// takes it from the resource line.
        /// </summary>
        public class ColorItem
        {
            public Color Color { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Each resource line holds a color string, a comma and a name. For example, #FF0000,Red
        /// gives Color #FF0000 and Name Red. Only the first two comma fields are used, so a name
        /// containing a comma is cut at that comma. A line with no comma throws.
        /// </summary>
        public static ColorItem[] DefaultColors
        {
            get
            {
                // GetExecutingAssembly is this shared library, so the resource must be embedded
                // here under Shared.Resources, not in the calling application.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                List<ColorItem> colors = new List<ColorItem>();

                // If no resource has this name the stream is null, and constructing the
                // StreamReader throws.
                using (Stream stream = assembly.GetManifestResourceStream("Shared.Resources.colors_all.txt"))
                {
                    // Text is decoded with Encoding.Default, so the file has to be saved in
                    // whatever encoding that resolves to on the running runtime.
                    System.IO.TextReader sr = new StreamReader(stream, System.Text.Encoding.Default);
                    // The reader is never null, so the loop ends only through the break. At the
                    // end of the stream ReadLine returns null, and a blank or whitespace-only line
                    // also stops reading, so any lines after the first blank one are ignored.
                    while (sr != null)
                    {
                        string line = sr.ReadLine();
                        if (string.IsNullOrWhiteSpace(line)) break;
                        string[] vs = line.Split(new char[] { ',' });
                        // ConvertFromString accepts color names and hex forms. A first field it
                        // cannot parse throws, and no list is returned at all.
                        colors.Add(new ColorItem { Name = vs[1], Color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(vs[0]) });
                    }
                    return colors.ToArray();
                }
            }
        }
        
        /// <summary>
        /// 全色を作る
        /// </summary>
        public static ColorItem[] AllColors
        {
            get
            {
                List<ColorItem> colors = new List<ColorItem>();

                // Ten steps per channel, nested red then green then blue, give 10 × 10 × 10 = 1000
                // colors. Blue varies fastest, so item 1 is R0 G0 B25 and item 10 is R0 G25 B0.
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        for (int k = 0; k < 10; k++)
                        {
                            // Each channel is its step × 25, so values run 0, 25 … 225, and alpha
                            // is fixed at 255.
                            colors.Add(new ColorItem { Name = "", Color = new Color() { R = (byte)(i * 25), G = (byte)(j * 25), B = (byte)(k * 25), A = 255 } });
                        }
                    }
                }

                return colors.ToArray();
            }
        }

        /// <summary>
        /// Each getter parses its hex literal on every read. Six digits give an opaque color; eight
        /// digits are read as alpha, red, green, blue.
        /// </summary>
        public static class Flat
        {
            public static Color Turquoise { 
                get {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFDFD991");
                }
            }
            public static Color Emerland
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#2ecc71");
                }
            }
            public static Color Peterriver
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#3498db");
                }
            }
            public static Color Amethyst
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#9b59b6");
                }
            }
            public static Color Wetasphalt
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#34495e");
                }
            }
            public static Color Greensea
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#16a085");
                }
            }
            public static Color Nephritis
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#27ea60");
                }
            }
            public static Color Belizehole
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#2980b9");
                }
            }
            public static Color Wisteria
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#8e44ad");
                }
            }
            public static Color Midnightblue
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#2c3e50");
                }
            }
            public static Color Sunflower
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#f1c40f");
                }
            }
            public static Color Carrot
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#e67e22");
                }
            }
            public static Color Alizarin
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#e74c3c");
                }
            }
            public static Color Clouds
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#ecf0f1");
                }
            }
            public static Color Concrete
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#95a5a6");
                }
            }
            public static Color Orange
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#f39c12");
                }
            }
            public static Color Pumpkin
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#d35400");
                }
            }
            public static Color Pomegranate
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#c0392b");
                }
            }
            public static Color Silver
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#bdc3c7");
                }
            }
            public static Color Asbestos
            {
                get
                {
                    return (Color)System.Windows.Media.ColorConverter.ConvertFromString("#7f8c8d");
                }
            }
        }

}
}
