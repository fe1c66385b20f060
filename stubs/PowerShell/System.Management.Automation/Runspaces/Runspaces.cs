// Stand-in for Windows PowerShell's runspaces (System.Management.Automation.Runspaces). Each script
// runs in its own pwsh process (see PowerShell.cs), so a pool holds nothing; a runspace keeps the
// variables set through SessionStateProxy, and a script run on it gets them.
using System;
using System.Collections.Generic;

namespace System.Management.Automation.Runspaces
{
    public static class RunspaceFactory
    {
        public static RunspacePool CreateRunspacePool() => new RunspacePool();

        public static Runspace CreateRunspace() => new Runspace();
    }

    public sealed class RunspacePool : IDisposable
    {
        public void Open() { }

        public void Dispose() { }
    }

    public sealed class Runspace : IDisposable
    {
        public SessionStateProxy SessionStateProxy { get; } = new SessionStateProxy();

        public void Open() { }

        public void Dispose() { }
    }

    public sealed class SessionStateProxy
    {
        internal Dictionary<string, object> Variables { get; } = new Dictionary<string, object>();

        public void SetVariable(string name, object value)
        {
            Variables[name] = value;
        }
    }
}
