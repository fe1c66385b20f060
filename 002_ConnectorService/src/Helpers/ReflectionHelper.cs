using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ConnectorService.Helpers
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// The calling method as Namespace.Class.Method, for the event source of log entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullMethodName()
        {
            var method = new StackFrame(1).GetMethod();
            return method == null ? string.Empty : method.DeclaringType?.FullName + "." + method.Name;
        }
    }
}
