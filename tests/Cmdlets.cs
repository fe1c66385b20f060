/*
 * Builds a PowerShell pipeline around one cmdlet type, adds parameters from alternating name and
 * value arguments, and for Invoke runs it and unwraps its only output object as the requested
 * type.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;

namespace Tests
{
    // Runs a cmdlet as the PowerShell host does: PowerShell.Create().AddCommand(...).Invoke().
    static class Cmdlets
    {
        public static PowerShell Create<TCmdlet>(params object[] nameValuePairs)
        {
            var powershell = PowerShell.Create().AddCommand(new CmdletInfo(typeof(TCmdlet).Name, typeof(TCmdlet)));
            // Arguments are read in pairs, so an odd count fails at i + 1 with an index error.
            for (int i = 0; i < nameValuePairs.Length; i += 2)
            {
                powershell.AddParameter((string)nameValuePairs[i], nameValuePairs[i + 1]);
            }
            return powershell;
        }

        public static T Invoke<TCmdlet, T>(params object[] nameValuePairs)
        {
            Collection<PSObject> output = Create<TCmdlet>(nameValuePairs).Invoke();
            // Single throws when the cmdlet emits zero objects or more than one.
            return (T)output.Single().ImmediateBaseObject;
        }
    }
}
