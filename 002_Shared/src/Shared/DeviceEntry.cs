/*
 * Holds a snapshot of a device's WMI identity strings and can fetch the live WMI object again.
 * SetEntry fills the six string properties from any object with same-named properties, and
 * ToDeviceEntry copies those six into a new entry. ToDeviceEntryEx looks up the WMI instance
 * through GetDeviceEntry using CreationClassName and DeviceID, then copies matching WMI properties
 * into a new T. Detached and Attached are fields, so none of these copies touches them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Management;
using Microsoft.Win32;

namespace Shared
{
    public class DeviceEntry
    {
        public string Caption { get; set; }
    
        public string Name { get; set; }

        public string DeviceID { get; set; }

        public string PNPDeviceID { get; set; }

        public string Description { get; set; }

        public string CreationClassName { get; set; }

        public DateTimeOffset? Detached;

        public DateTimeOffset? Attached;

        /// <summary>
        /// The source needs a readable property for each of the six names. A missing one leaves
        /// sourceProperty null and throws, possibly after some properties were already set.
        /// </summary>
        public void SetEntry(object obj)
        {
            foreach (var mi in this.GetType().GetMembers(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
            {
                if (mi.MemberType == MemberTypes.Property)
                {
                    var sourceProperty = obj.GetType().GetProperty(mi.Name);
                    this.GetType().GetProperty(mi.Name).SetValue(this, sourceProperty.GetValue(obj));
                }
            }
        }

        public DeviceEntry ToDeviceEntry()
        {
            var entry = new DeviceEntry
            {
                Name = this.Name,
                Caption =this.Caption,
                DeviceID= this.DeviceID,
                PNPDeviceID = this.PNPDeviceID,
                Description = this.Description,
                CreationClassName = this.CreationClassName,
            };
            return entry;
        }

        /// <summary>
        /// Properties of T that the WMI object lacks, or whose values cannot be assigned, are
        /// skipped by the empty catch and keep T's defaults. If the lookup finds nothing, obj is
        /// null, every property fails the same way, and a default T comes back.
        /// </summary>
        public T ToDeviceEntryEx<T>() where T : new()
        {
            Type type = typeof(T);
            var obj = GetDeviceEntry(this.CreationClassName, this.DeviceID);
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            T newObj = new T();
            foreach (var mi in properties)
            {
                try
                {
                    if (mi.MemberType == MemberTypes.Property)
                    {
                        mi.SetValue(newObj, obj.Properties[mi.Name].Value);
                    }
                }
                catch { }
            }

            return newObj;
        }

        public static ManagementBaseObject GetDeviceEntry(string deviceclass, string deviceid)
        {
            // The class name is spliced into the WQL text, so only letters, digits and underscores
            // are accepted. An empty name or any other character returns null without querying.
            if (string.IsNullOrEmpty(deviceclass) || !deviceclass.All(c => char.IsLetterOrDigit(c) || c == '_')) return null;
            var Wmi = new ManagementScope(@"\\.\ROOT\cimv2");
            ObjectQuery Query;
            // Keyboards are fetched without a WHERE clause and matched on DeviceID in code below.
            if (deviceclass=="Win32_Keyboard")
            {
                Query = new ObjectQuery("SELECT * FROM " + deviceclass);
            } 
            else
            {
                // Backslashes and double quotes are escaped for the WQL string literal, so an ID
                // A\B is sent as A\\B. A null ID concatenates as an empty literal.
                string escapedId = deviceid?.Replace("\\", "\\\\").Replace("\"", "\\\"");
                Query = new ObjectQuery("SELECT * FROM " + deviceclass + " Where DeviceID=\"" + escapedId + "\"");
            }
            using var WmiSet = new ManagementObjectSearcher(Wmi, Query);
            using var QueryCollection = WmiSet.Get();
            if (deviceclass == "Win32_Keyboard")
            {
                foreach (ManagementObject mngObj in QueryCollection)
                {
                    // The match is an exact, case-sensitive string comparison against the
                    // unescaped ID.
                    if (mngObj["DeviceID"].ToString() == deviceid)
                    {
                        return mngObj;
                    }
                }
                return null;
            }
            else
            {
                // Only a single match is returned; zero or several matches give null.
                if (QueryCollection.Count == 1)
                {
                    using (var collectionEnumerator = QueryCollection.GetEnumerator())
                    {
                        if (collectionEnumerator.MoveNext())
                            return collectionEnumerator.Current;
                    }
                }
                return null;
            }
        }
    }
}
