/*
 * Converts objects to and from XML text with DataContractSerializer. Writing uses the object's
 * runtime type; reading uses a type given by the caller. Serialize swallows every failure and
 * returns null, while both Deserialize forms pass failures to the caller.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.IO;

namespace System.Extension
{
    /// <summary>
    /// オブジェクトの拡張メソッド
    /// </summary>
    public static partial class ObjectExtension
    {
        /// <summary>
        /// XMLをSerializeして返します。
        /// </summary>
        /// <param name="source">ソース</param>
        /// <returns></returns>
        public static string Serialize(this object source)
        {
            string result = null;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The runtime type is used, so a null source throws inside the try and yields
                    // null. The type must be serializable under data contract rules.
                    var serializer = new DataContractSerializer(source.GetType());
                    serializer.WriteObject(ms, source);
                    ms.Position = 0;
                    // The serializer writes UTF-8, which StreamReader reads by default.
                    var sr = new StreamReader(ms);
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// XMLから型指定してDeserializeして返します。
        /// </summary>
        /// <typeparam name="T">型</typeparam>
        /// <param name="xml">XML</param>
        /// <returns></returns>
        public static T Deserialize<T>(this string xml)
        {
            T result = default(T);
            try
            {
                // Text produced by Serialize for the same type round-trips here. A null xml makes
                // StringReader throw.
                DataContractSerializer deserializer = new DataContractSerializer(typeof(T));
                using (StringReader sr = new StringReader(xml))
                using (XmlTextReader xr = new XmlTextReader(sr))
                {
                    result = (T)deserializer.ReadObject(xr);
                }
            }
            catch (Exception e)
            {
                // The exception reaches the caller with its stack trace restarted at this method.
                throw e;
            }
            return result;
        }
        /// <summary>
        /// XMLから型指定してDeserializeして返します。
        /// </summary>
        /// <param name="result">結果</param>
        /// <param name="xml">XML</param>
        /// <param name="type">型</param>
        public static object Deserialize(this object result, string xml, Type type)
        {
            // The incoming result value is never read; it is replaced by the deserialized object,
            // which the caller must cast to type.
            try
            {
                DataContractSerializer deserializer = new DataContractSerializer(type);
                using (StringReader sr = new StringReader(xml))
                using (XmlTextReader xr = new XmlTextReader(sr))
                {
                    result = deserializer.ReadObject(xr);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }
    }
}
