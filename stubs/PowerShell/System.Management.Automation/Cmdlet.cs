// Stand-in for Windows PowerShell's System.Management.Automation (not available under Mono):
// the cmdlet base classes and attributes that the project's cmdlets use. A cmdlet is run by
// PowerShell.AddCommand(new CmdletInfo(...)).Invoke(), see PowerShell.cs.
using System;

namespace System.Management.Automation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CmdletAttribute : Attribute
    {
        public CmdletAttribute(string verbName, string nounName)
        {
            VerbName = verbName;
            NounName = nounName;
        }

        public string VerbName { get; }
        public string NounName { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ParameterAttribute : Attribute
    {
        public bool Mandatory { get; set; }
        public int Position { get; set; } = int.MinValue;
        public string HelpMessage { get; set; }
        public bool ValueFromPipeline { get; set; }
        public bool ValueFromPipelineByPropertyName { get; set; }
    }

    public static class VerbsCommon
    {
        /// <summary>
        /// Real PowerShell defines Add in VerbsCommon but Send in VerbsCommunications; this stub
        /// puts Send here.
        /// </summary>
        public const string Add = "Add";
        public const string Send = "Send";
    }

    public static class VerbsData
    {
        public const string ConvertTo = "ConvertTo";
        public const string Restore = "Restore";
    }

    public sealed class CmdletInfo
    {
        public CmdletInfo(string name, Type implementingType)
        {
            Name = name;
            ImplementingType = implementingType;
        }

        public string Name { get; }
        public Type ImplementingType { get; }
    }

    public abstract class Cmdlet
    {
        internal PowerShell Pipeline { get; set; }

        protected virtual void BeginProcessing() { }
        protected virtual void ProcessRecord() { }
        protected virtual void EndProcessing() { }
        protected virtual void StopProcessing() { }

        public void WriteObject(object sendToPipeline)
        {
            Pipeline.Output.Add(new PSObject(sendToPipeline));
        }

        public void WriteError(ErrorRecord errorRecord)
        {
            Pipeline.Streams.Error.Add(errorRecord);
        }

        // Verbose output is shown only with -Verbose, which the stand-in's callers never ask for.
        public void WriteVerbose(string text) { }

        /// <summary>
        /// ProcessRecord runs once with no pipeline input, where PowerShell calls it once for each
        /// piped object.
        /// </summary>
        internal void Run()
        {
            BeginProcessing();
            ProcessRecord();
            EndProcessing();
        }
    }

    public abstract class PSCmdlet : Cmdlet
    {
    }
}
