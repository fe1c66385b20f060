/*
 * Log severity levels; each Description repeats the member's name, read by ToDescriptionString.
 */
using System.ComponentModel;

namespace ConnectorDAL.Entity
{
    public enum LogTypes
    {
        [Description("Info")]
        Info,
        [Description("Warning")]
        Warning,
        [Description("Error")]
        Error
    }
}
