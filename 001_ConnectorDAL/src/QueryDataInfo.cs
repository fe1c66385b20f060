/*
 * Maps objects to and from table rows by reflection. GetDataInfo turns an object into its class
 * name plus the values of its non-identity properties, ready for InsertQuery. UpdateData copies
 * columns read by SelectQuery back onto an object's matching properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConnectorDAL.Common;
using ConnectorDAL.LogDatabase.Models;

namespace ConnectorDAL
{
    public class Column
    {
        public Column(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>
    /// A table row: the table name and its columns. An entity maps to the table of its class name,
    /// each public property to a column; the [Identity] property is left to the database.
    /// </summary>
    public class QueryDataInfo
    {
        public string TableName { get; set; }
        public List<Column> Columns { get; } = new List<Column>();
        public string IdentityName { get; private set; }
        public bool HasIdentity => IdentityName != null;

        public static QueryDataInfo GetDataInfo(object entity)
        {
            var info = new QueryDataInfo { TableName = entity.GetType().Name };
            foreach (PropertyInfo property in entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // The identity value is not put in Columns; if several properties carry the
                // attribute, the last one enumerated wins.
                if (property.IsDefined(typeof(IdentityAttribute)))
                {
                    info.IdentityName = property.Name;
                }
                else
                {
                    info.Columns.Add(new Column(property.Name, property.GetValue(entity)));
                }
            }
            return info;
        }

        public static void UpdateData(IEnumerable<Column> columns, object target)
        {
            foreach (Column column in columns)
            {
                // Matching ignores case, so a column named eventtype fills EventType; columns with
                // no matching property are skipped.
                PropertyInfo property = target.GetType().GetProperty(column.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    continue;
                }
                // Nullable properties convert to their underlying type, so an int? property
                // receives an int; a DBNull or null value sets null.
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(target, column.Value.IsDbNull() ? null : Convert.ChangeType(column.Value, type));
            }
        }
    }
}
