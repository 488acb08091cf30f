/*
 * Saves objects to UTF-16 JSON files, loads them back, and builds typed lists from an Excel
 * worksheet. Save, SaveEx and Load each assign the process-wide JsonConvert.DefaultSettings before
 * they run, so whichever ran last decides the type-name handling of every later JsonConvert call
 * that relies on the defaults. Load limits the types named in a file through OwnTypesBinder. The
 * Excel import maps header names to properties through MemberPair entries, whose Index lists are
 * filled in during the header scan.
 */
using ClosedXML.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;


namespace System.Extension
{
    /// <summary>
    /// Maps a worksheet header (Source) to a property of the target type (Destination). Index
    /// collects the 1-based column numbers whose header matched.
    /// </summary>
    public class MemberPair
    {
        public string Source { get; set; }
        public string Destination { get; set; }
        public List<int> Index { get; set; }
    }

    public static partial class ObjectExtension
    {
        /// <summary>
        /// Binds only the types of this library and of the assemblies built on it, and generic
        /// collections and arrays of them, so a file's type names cannot create any other type.
        /// </summary>
        private class OwnTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The default binder resolves the type first. The check then rejects it by
                // throwing, which makes the whole deserialization fail.
                var type = base.BindToType(assemblyName, typeName);
                if (!IsOwnType(type))
                {
                    throw new JsonSerializationException("Type not allowed: " + type.FullName);
                }
                return type;
            }

            private static bool IsOwnType(Type type)
            {
                // An array is judged by its element type and a generic type only by its type
                // arguments, so List<string> passes because string passes.
                if (type.IsArray) return IsOwnType(type.GetElementType());
                if (type.IsGenericType) return type.GetGenericArguments().All(IsOwnType);
                var own = typeof(ObjectExtension).Assembly;
                // Besides primitives and string, a type passes if it lives in this assembly or in
                // an assembly that references it.
                return type.IsPrimitive || type == typeof(string) || type.Assembly == own
                    || type.Assembly.GetReferencedAssemblies().Any(a => a.FullName == own.FullName);
            }
        }

        public static void SaveEx<T>(this T obj, string file)
        {
            // TypeNameHandling.All writes a $type entry for every object, including the root,
            // which lets Load rebuild the object without being told its type.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };
            var json = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
            StreamWriter w = new StreamWriter(file, false, Encoding.Unicode);
            w.Write(json);
            w.Close();
            w.Dispose();
        }
        public static void Save<T>(this T obj, string file)
        {
            // Auto writes $type only where the runtime type differs from the declared type, so the
            // root carries none. Load then returns such a file as a plain JSON object rather than
            // as T.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            };
            var json = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
            StreamWriter w = new StreamWriter(file, false, Encoding.Unicode);
            w.Write(json);
            w.Close();
            w.Dispose();
        }
        public static object Load(this string strobject)
        {
            // All lets the $type names rebuild the saved types, and the binder limits which types
            // may be created.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                SerializationBinder = new OwnTypesBinder()
            };
            // The argument is a file path, not JSON text. A path that does not exist returns null.
            if (File.Exists(strobject))
            {
                StreamReader r = new StreamReader(strobject, Encoding.Unicode);
                var str = r.ReadToEnd();
                r.Close();
                r.Dispose();
                return JsonConvert.DeserializeObject(str);
            }
            return null;
        }

        /// <summary>
        /// Returns one T per data row. Row 1 holds the headers, and data rows start at row 2 and
        /// stop at the first row whose column A is blank. T needs a public parameterless
        /// constructor, and every matched Destination must name a public property of T.
        /// </summary>
        public static List<T> ImportFromExcelFile<T>(this object obj, string filename, string sheet, List<MemberPair> memberPairT)
        {
            // The copies come first in memberPairs, and the header scan takes the first pair whose
            // Source contains the header. Matched column numbers are therefore recorded on these
            // copies rather than on the caller's objects.
            List<MemberPair> memberPairs = new List<MemberPair>();
            List<T> list = new List<T>();
            foreach (var mp in memberPairT)
            {
                memberPairs.Add(new MemberPair()
                {
                    Source = mp.Source,
                    Destination = mp.Destination
                });
            }
            memberPairs.AddRange(memberPairT);
            using (var wb = new XLWorkbook(filename))
            {
                IXLWorksheet ws;
                // A blank sheet name selects the first worksheet by position.
                if (string.IsNullOrWhiteSpace(sheet))
                    ws = wb.Worksheet(1);
                else
                    ws = wb.Worksheet(sheet);

                int row = 1;
                int column = 1;
                // Headers are read left to right until the first cell that is empty, blank or not
                // text.
                while (ws.Cell(row, column).Value != null && (ws.Cell(row, column).Value is string) && !string.IsNullOrWhiteSpace(ws.Cell(row, column).Value.ToString()))
                {
                    var columnName = ws.Cell(row, column).Value.ToString();
                    // Matching is substring containment, so one Source can take several headers.
                    // Source "DateTime" matches header "Date" in column 2 and "Time" in column 3,
                    // giving Index [2, 3]. A header goes only to the first pair that contains it.
                    if (memberPairs.Where(p => p.Source.Contains(columnName)).Any())
                    {
                        MemberPair targetMemberPairs = null;
                        foreach (var p in memberPairs)
                        {
                            if (p.Source.Contains(columnName))
                            {
                                targetMemberPairs = p;
                                break;
                            }
                        }
                        if (targetMemberPairs != null)
                        {
                            if (targetMemberPairs.Index == null)
                                targetMemberPairs.Index = new List<int>();
                            targetMemberPairs.Index.Add(column);
                        }
                    }
                    column++;
                }
                row = 2;
                column = 1;
                while (ws.Cell(row, 1).Value != null && !string.IsNullOrWhiteSpace(ws.Cell(row, 1).Value.ToString()))
                {
                    T t = System.Activator.CreateInstance<T>();
                    foreach (var pair in memberPairs)
                    {
                        if (pair.Index != null)
                        {
                            var value = ws.Cell(row, pair.Index[0]).Value;
                            // Only the first matched column supplies the value, unless exactly two
                            // columns matched and the first holds text; then the second cell's
                            // text is appended after a space.
                            if (value is string && pair.Index.Count == 2)
                            {
                                value = value + " " + ws.Cell(row, pair.Index[1]).Value?.ToString();
                            }
                            // Pairs with no matched column never reach this point.
                            var property = typeof(T).GetProperty(pair.Destination);
                            if (property.PropertyType == typeof(DateTimeOffset) && value is string)
                            {
                                var strdate = value as string;
                                // An empty date cell leaves the property at its default.
                                if (strdate.Length == 0) continue;
                                // A value ending in J or j has that letter replaced by a +9:00
                                // offset, so "10:00J" is parsed as "10:00 +9:00".
                                if (strdate.ToUpper()[strdate.Length - 1] == 'J')
                                {
                                    strdate = strdate.Substring(0, strdate.Length - 1);
                                    strdate += " +9:00";
                                    value = strdate;
                                }
                                // Parse uses the current culture and throws on text it cannot
                                // read, which ends the whole import.
                                var d = DateTimeOffset.Parse(value as string);
                                property.SetValue(t, d);
                            }
                            else if (property.PropertyType == typeof(int?) && value is string)
                            {
                                // Handled apart because Convert.ChangeType cannot target a
                                // Nullable type. int.Parse throws on text such as "3.5".
                                property.SetValue(t, int.Parse(value as string));
                            }
                            else
                            {
                                // Every other case converts the raw cell value to the property
                                // type. A value that cannot be converted throws.
                                property.SetValue(t, Convert.ChangeType(value, property.PropertyType));
                            }
                        }
                    }
                    list.Add(t);
                    row++;
                }
            }
            return list;
        }
    }
}
