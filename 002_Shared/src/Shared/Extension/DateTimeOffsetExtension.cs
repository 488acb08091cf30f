/*
 * Round-trips a DateTimeOffset through text as its clock tick count and its offset tick count,
 * separated by a comma.
 */
using System;

namespace Shared.Extension
{
	public static class DateTimeOffsetExtension
	{
		#region ticks + "," + offset.ticks の文字列に変換する
		public static String ToDateTimeOffsetString(this DateTimeOffset dto)
		{
			return $"{dto.Ticks},{dto.Offset.Ticks}";
		}
		#endregion
		#region ToDateTimeOffsetString() で保存された文字を DateTimeOffset 型に変換する
		public static DateTimeOffset FromDateTimeOffsetString(this string str)
		{
			string[] strs = str.Split(',');
			// One hour is 36000000000 ticks, so a second part of "36000000000" restores a +01:00
			// offset. Malformed text makes long.Parse throw.
			return new DateTimeOffset(long.Parse(strs[0]), new TimeSpan(long.Parse(strs[1])));
		}
		#endregion
	}
}
