/*
 * Dapper type handlers that store DateTime as its tick count and DateTimeOffset as
 * "ticks,offsetTicks" text. Dapper calls SetValue when binding a parameter and Parse when reading
 * a column back.
 */
using System;
using System.Data;
using Dapper;
using Shared.Extension;

namespace Shared.Data
{
    public class DateTimeTypeHandler : SqlMapper.TypeHandler<DateTime>
    {
        public override DateTime Parse(object value)
        {
            // new DateTime(long) gives Kind Unspecified, and SetValue writes only Ticks, so a Utc
            // or Local value reads back as Unspecified.
            return new DateTime(long.Parse(value.ToString()));
        }

        public override void SetValue(IDbDataParameter parameter, DateTime value)
        {
            parameter.Value = string.Format("{0}", value.Ticks);
        }
    }

    public class DateTimeOffsetTypeHandler : SqlMapper.TypeHandler<DateTimeOffset>
    {
        public override DateTimeOffset Parse(Object value)
        {
            // Reads the "ticks,offsetTicks" pair that SetValue writes.
            return value.ToString().FromDateTimeOffsetString();
        }

        public override void SetValue(IDbDataParameter parameter, DateTimeOffset value)
        {
            parameter.Value = string.Format("{0},{1}", value.Ticks, value.Offset.Ticks);
        }
    }
}
