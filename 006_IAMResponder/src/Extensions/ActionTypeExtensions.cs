/*
 * Converts between ActionType members and the strings held in their ActionNameAttribute, using
 * reflection over the enum's public fields. Both directions share one FieldInfo array, filled on
 * first use by FillFeilds.
 */
using System;
using System.Linq;
using System.Reflection;
using IAMResponder.Exceptions;

namespace IAMResponder.Extensions
{
    public static class ActionTypeExtensions
    {        
	    private static FieldInfo[] _actionTypeFields;

	    /// <summary>
	    /// Finds the field named after the member and returns the Name of its first
	    /// ActionNameAttribute, so SET_PASSWORD yields "SET_PASSWORD". A member without that
	    /// attribute makes attrs[0] fail, and the method returns null.
	    /// </summary>
	    public static string GetActionTypeDescription(this ActionType actionType)
        {
            FillFeilds();

            var actionTypeField = _actionTypeFields.FirstOrDefault(f => f.Name == actionType.ToString());

            if (actionTypeField == null)
            {
                throw new InvalidOperationException(string.Format("Could not resolve the {0} feild", actionType));
            }

            object[] attrs = actionTypeField.GetCustomAttributes(typeof(ActionNameAttribute), true);

            if (attrs == null)
            {
                throw new ActionTypeDescriptionException(string.Format("Could not found ActionNameAttribute for {0} enum",
                    actionType));
            }

            var name = string.Empty;

            try
            {
                name = ((ActionNameAttribute)attrs[0]).Name;
            }
            catch
            {
                name = null;
            }

            return name;
        }

	    private static void FillFeilds()
	    {
		    if (_actionTypeFields == null)
		    {
			    _actionTypeFields = typeof (ActionType).GetFields();                
		    }
	    }

        /// <summary>
        /// Null stays null; any other value defers to the non-nullable overload.
        /// </summary>
        public static string GetActionTypeDescription(this ActionType? actionType)
        {
            if (actionType == null) return null;

            return actionType.Value.GetActionTypeDescription();
        }

        /// <summary>
        /// Matches action exactly and case-sensitively against each field's attribute name, then
        /// returns the member parsed from that field's own name. Fields without the attribute keep
        /// an empty name and are passed over, and if nothing matches an
        /// ActionTypeDescriptionException is thrown.
        /// </summary>
        public static ActionType? GetActionType(this string action)
        {
            if (action == null) return null;

            FillFeilds();


            foreach (var actionTypeField in _actionTypeFields)
            {
                object[] attrs = actionTypeField.GetCustomAttributes(typeof(ActionNameAttribute), true);
                var name = string.Empty;

                try
                {
                    name = ((ActionNameAttribute)attrs[0]).Name;
                }
                catch
                {
                }

                if (attrs == null || name != action) continue;

                return (ActionType)Enum.Parse(typeof(ActionType), actionTypeField.Name);
            }

            throw new ActionTypeDescriptionException("Could not found ActionNameAttribute with " + action + " descrition");
        }
    }
}
