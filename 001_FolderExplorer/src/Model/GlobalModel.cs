/*
 * Maps one row of the Global table as an Element/Value pair of strings, so settings can be stored
 * as name/value rows. Both columns are indexed, so rows can be looked up by name or by value.
 * Setters raise PropertyChanged only when the value changes, and a new instance starts with
 * IsDirty false.
 */
using System;

using Shared.Data;
using Shared;


namespace FolderExplorer.Model
{
    [Table(Name = "Global")]
    public class GlobalModel : BindableObject
    {
        public GlobalModel()
        {
            this.IsDirty = false;
        }

        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        /// <summary>
        /// Limited to 32 characters, while Value allows 512.
        /// </summary>
        [Column(Name = "Element", DbType = "nvarchar(32)")]
        [Index("Element")]
        public string Element
        {
            get { return _element; }
            set
            {
                if (this._element != value)
                {
                    this._element = value;
                    this.RaisePropertyChanged("Element");
                }
            }
        }
        private string _element;

        [Column(Name = "Value", DbType = "nvarchar(512)")]
        [Index("Value")]
        public string Value
        {
            get { return _value; }
            set
            {
                if (this._value != value)
                {
                    this._value = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
        private string _value;
    }
}
