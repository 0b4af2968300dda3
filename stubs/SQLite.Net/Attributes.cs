// Stand-in for the SQLite.Net-PCL attributes the models carry. sqlite-net-pcl reads Indexed
// through its base type; it matches PrimaryKey, AutoIncrement and NotNull by their exact type,
// so the models carry sqlite-net's own attributes for those.
using System;

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IndexedAttribute : SQLite.IndexedAttribute
    {
    }

    /// <summary>
    /// Column default; sqlite-net has no such column option, so it is kept for the reader only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultAttribute : Attribute
    {
        public DefaultAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
