/*
 * Describes a database column for a member: its name, primary-key and nullability flags, and a
 * database type string.
 */
using System;

namespace Shared.Data
{
	public class ColumnAttribute : Attribute
	{
		private string _name;
		protected Guid instanceGUID;

		public ColumnAttribute()
		{
			this.instanceGUID = Guid.NewGuid();
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public virtual bool IsPrimaryKey { get; set; }
		public virtual bool CanBeNull { get; set; }
		public virtual string DbType { get; set; }

		/// <summary>
		/// A fresh GUID per instance makes every instance's TypeId unique, so code that merges
		/// attributes by TypeId keeps each one.
		/// </summary>
		public override object TypeId
		{
			get
			{
				return this.instanceGUID;
			}
		}
	}
}
