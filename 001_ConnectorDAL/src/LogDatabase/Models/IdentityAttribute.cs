using System;

namespace ConnectorDAL.LogDatabase.Models
{
    /// <summary>
    /// Marks the property whose column the database fills (IDENTITY); inserts leave it out and read it back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IdentityAttribute : Attribute
    {
    }
}
