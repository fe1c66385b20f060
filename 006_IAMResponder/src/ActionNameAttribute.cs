/*
 * Attaches a name string to a field, readable through reflection as Name.
 */
using System;

namespace IAMResponder
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionNameAttribute : Attribute
    {
        public ActionNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
