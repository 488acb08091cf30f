/*
 * Carries a database name, and returns a per-instance GUID as TypeId so that no two instances
 * share a key.
 */
using System;

namespace Shared.Data
{
	public class DatabaseAttribute : Attribute
	{
		private string _name;
		protected Guid instanceGUID;

		public DatabaseAttribute()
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
		public override object TypeId
		{
			get
			{
				return this.instanceGUID;
			}
		}
	}
}
