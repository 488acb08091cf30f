using System;

namespace Shared.Data
{
    /// <summary>
    /// Allowed once per class; a second use is a compile error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]

    public class EdmEntityConfigurationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdmEntityConfigurationAttribute" /> class
        /// with a blank name.
        /// </summary>
        public EdmEntityConfigurationAttribute()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EdmEntityConfigurationAttribute" /> class,
        /// with the specified name.
        /// </summary>
        /// <param name="name">The name of the EDM entity</param>
        public EdmEntityConfigurationAttribute(string name)
        {
            // Stored as given. The parameterless constructor passes an empty string, not null.
            this.Name = name;
        }

        /// <summary>
        /// Gets or sets the name of the EDM entity.
        /// </summary>
        /// <value>
        /// The schema name.
        /// </value>
        public string Name { get; set; }
    }

    /// <summary>
    /// Specifies that a class represents a complex type in an Entity Framework model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class EdmComplexConfigurationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdmComplexConfigurationAttribute" /> class.
        /// </summary>
        public EdmComplexConfigurationAttribute()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EdmComplexConfigurationAttribute" /> class,
        /// with the specified name.
        /// </summary>
        /// <param name="name">The name of the complex type</param>
        public EdmComplexConfigurationAttribute(string name)
        {
            // Stored as given. The parameterless constructor passes an empty string, not null.
            this.Name = name;
        }

        /// <summary>
        /// Gets or sets the name of the complex type.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Specifies that an element represents an EDM property in an Entity Framework model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class EdmPropertyConfigurationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdmPropertyConfigurationAttribute" /> class.
        /// with a blank name and isTransactionControlField = false.
        /// </summary>
        public EdmPropertyConfigurationAttribute()
            : this(string.Empty, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EdmPropertyConfigurationAttribute" /> class.
        /// with the specified name and isTransactionControlField = false.
        /// </summary>
        /// <param name="name">The name of the document database property</param>
        public EdmPropertyConfigurationAttribute(string name)
            : this(name, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EdmPropertyConfigurationAttribute" /> class,
        /// with the specified name and value of isTransactionControlField.
        /// </summary>
        /// <param name="name">The name of the document database property</param>
        /// <param name="isTransactionControlField">A value indicating whether the property should be considered a transaction control field.
        ///  Transaction control fields are used by the transaction framework and should be included in the entity model.</param>
        public EdmPropertyConfigurationAttribute(string name, bool isTransactionControlField)
        {
            // Both shorter constructors end here with the flag false, and the parameterless one
            // also passes an empty name.
            this.Name = name;
            this.isTransactionControlField = isTransactionControlField;
        }

        /// <summary>
        /// Gets or sets the name of the document database property.
        /// </summary>
        /// <value>
        /// The name of the document database property.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Whether this property is a transaction control field.
        /// </summary>
        public bool isTransactionControlField { get; set; }
    }

    /// <summary>
    /// Specifies that an element should be ignored in an Entity Framework model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class EdmPropertyIgnoreAttribute : Attribute
    {
    }
}
