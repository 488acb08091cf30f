/*
 * Reads a chosen attribute type from the field behind an enum value. EnumExtensionAttribute is one
 * such attribute, carrying a name, a display name and a control type.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Shared.Extension
{
	public static class EnumExtensions
	{
		public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
		{
			var type = value.GetType();
			// GetName returns null for a value that is not a single defined member, and
			// GetField(null) then throws.
			var name = Enum.GetName(type, value);
			return type.GetField(name)
					   .GetCustomAttributes(false)
					   .OfType<TAttribute>()
					   .SingleOrDefault();
		}
	}

	public class EnumExtensionAttribute : Attribute
	{
		public String Name { get; set; }
		public string DisplayName { get; set; }
		public Type Control { get; set; }
	}
}
