/*
 * Declares a data-free attribute for methods, properties and fields, plus static reflection
 * helpers. The helpers read a member's type and get or set its value the same way for fields,
 * properties, events and methods. Each helper tests the member kind in a fixed order and returns
 * null, or does nothing, for kinds it does not handle.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;

namespace Shared.Data
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class IgnoreColumnAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IgnoreColumnAttribute" /> class.
        /// </summary>
        public IgnoreColumnAttribute()
        {
        }
    }

    public abstract class PropertyConverter
    {
        /// <summary>
        /// Constructors and nested types are neither of the four kinds and give null.
        /// </summary>
        public static Type GetMemberType(MemberInfo memberInfo)
        {
            // Here we'll check if the passed MemberInfo object is a FieldInfo, 
            // PropertyInfo, EventInfo or MethodInfo in that order
            if (memberInfo is FieldInfo) return ((FieldInfo)memberInfo).FieldType;
            if (memberInfo is PropertyInfo) return ((PropertyInfo)memberInfo).PropertyType;
            if (memberInfo is EventInfo) return ((EventInfo)memberInfo).EventHandlerType;
            if (memberInfo is MethodInfo) return ((MethodInfo)memberInfo).ReturnType;
            return null;
        }

        /// <summary>
        /// For an event this returns the handler delegate type, not a value. Methods and other
        /// kinds give null. Pass null as target for static members.
        /// </summary>
        public static object GetMemberValue(object target, MemberInfo member)
        {
            if (member is FieldInfo) return ((FieldInfo)member).GetValue(target);
            if (member is PropertyInfo) return ((PropertyInfo)member).GetValue(target);
            if (member is EventInfo) return ((EventInfo)member).EventHandlerType;
            return null;
        }
        /// <summary>
        /// Methods, events and other kinds are ignored without error. A value of the wrong type
        /// makes the reflection setter throw.
        /// </summary>
        public static void SetMemberValue(object target, MemberInfo member, object value)
        {
            if (member is FieldInfo) ((FieldInfo)member).SetValue(target, value);
            if (member is PropertyInfo) ((PropertyInfo)member).SetValue(target, value);
            if (member is EventInfo) { }
        }
    }
}
