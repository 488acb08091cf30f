/*
 * Attribute that marks a property for an index, carrying a name, an order and unique or clustered
 * flags; SqlHelper reads only its Name when building CREATE INDEX statements.
 */
using System;

namespace Shared.Data
{
    public class IndexAttribute : System.Attribute
    {
        private string _name;
        private int _order;
        /// <summary>
        /// A fresh GUID per instance is returned as TypeId, so no two IndexAttribute instances
        /// share a TypeId where TypeId decides which attributes count as duplicates.
        /// </summary>
        protected Guid instanceGUID;

        public IndexAttribute()
        {
            instanceGUID = Guid.NewGuid();
        }

        public IndexAttribute(string name)
        {
            _name = name;
            instanceGUID = Guid.NewGuid();
        }

        public IndexAttribute(string name, int order)
        {
            _name = name;
            _order = order;
            instanceGUID = Guid.NewGuid();
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public virtual bool IsClustered { get; set; }
        /// <summary>
        /// These two Configured properties have no setter, so they read false unless a subclass
        /// overrides them.
        /// </summary>
        public virtual bool IsClusteredConfigured { get; }
        public virtual bool IsUnique { get; set; }
        public virtual bool IsUniqueConfigured { get; }
        public virtual int Order
        {
            get { return _order; }
            set { _order = value; }
        }
        public override object TypeId
        {
            get { return instanceGUID; }
        }
    }
}
