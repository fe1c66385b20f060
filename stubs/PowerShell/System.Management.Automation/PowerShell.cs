// Stand-in for Windows PowerShell's PowerShell class (System.Management.Automation).
// AddCommand(CmdletInfo) runs a compiled cmdlet in this process: its [Parameter] properties are set,
// then BeginProcessing, ProcessRecord and EndProcessing run. AddScript hands the script text and its
// arguments to real PowerShell (`pwsh` on PATH): every stdout line comes back as a PSObject holding
// the string, and what it writes to stderr as an ErrorRecord in Streams.Error.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management.Automation
{
    public class PSObject
    {
        public PSObject(object obj)
        {
            ImmediateBaseObject = obj;
        }

        public object ImmediateBaseObject { get; }
        public object BaseObject => ImmediateBaseObject;

        public override string ToString() => ImmediateBaseObject?.ToString() ?? string.Empty;
    }

    public class PSDataCollection<T> : Collection<T>
    {
    }

    public sealed class PSDataStreams
    {
        public PSDataCollection<ErrorRecord> Error { get; } = new PSDataCollection<ErrorRecord>();
    }

    public sealed class PowerShell : IDisposable
    {
        private CmdletInfo _command;
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private string _script;
        private readonly List<object> _arguments = new List<object>();

        private PowerShell() { }

        public static PowerShell Create() => new PowerShell();

        public PSDataStreams Streams { get; } = new PSDataStreams();
        public RunspacePool RunspacePool { get; set; }
        public Runspace Runspace { get; set; }
        internal Collection<PSObject> Output { get; private set; }

        public PowerShell AddCommand(CmdletInfo cmdlet)
        {
            // Each call replaces the earlier command instead of adding one to a pipeline as
            // PowerShell does, and at Invoke a set command wins over any script.
            _command = cmdlet;
            return this;
        }

        public PowerShell AddParameter(string parameterName, object value)
        {
            _parameters[parameterName] = value;
            return this;
        }

        public PowerShell AddScript(string script)
        {
            _script = script;
            return this;
        }

        public PowerShell AddArgument(object value)
        {
            _arguments.Add(value);
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            Output = new Collection<PSObject>();
            if (_command != null)
            {
                InvokeCmdlet();
            }
            else
            {
                InvokeScript();
            }
            return Output;
        }

        private void InvokeCmdlet()
        {
            var cmdlet = (Cmdlet)Activator.CreateInstance(_command.ImplementingType);
            cmdlet.Pipeline = this;
            foreach (var parameter in _parameters)
            {
                PropertyInfo property = _command.ImplementingType.GetProperty(parameter.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || property.GetCustomAttribute<ParameterAttribute>() == null)
                {
                    // PowerShell throws ParameterBindingException, a subclass of RuntimeException,
                    // for an unknown parameter; this stub throws the base type.
                    throw new RuntimeException($"A parameter cannot be found that matches parameter name '{parameter.Key}'.");
                }
                // The value is set as given, with no type conversion and no check of Mandatory
                // parameters, both of which PowerShell does when it binds parameters.
                property.SetValue(cmdlet, parameter.Value);
            }
            try
            {
                cmdlet.Run();
            }
            catch (Exception ex)
            {
                throw new CmdletInvocationException(ex.Message, ex);
            }
        }

        private void InvokeScript()
        {
            string scriptFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ps1");
            string launcherFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ps1");
            try
            {
                File.WriteAllText(scriptFile, _script);
                var launcher = new StringBuilder();
                foreach (var variable in Runspace?.SessionStateProxy.Variables ?? new Dictionary<string, object>())
                {
                    launcher.AppendLine($"${variable.Key} = {ToLiteral(variable.Value)}");
                }
                launcher.Append("& ").Append(ToLiteral(scriptFile));
                foreach (object argument in _arguments)
                {
                    launcher.Append(' ').Append(ToLiteral(argument));
                }
                File.WriteAllText(launcherFile, launcher.ToString());

                var startInfo = new ProcessStartInfo("pwsh", $"-NoProfile -NonInteractive -File \"{launcherFile}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    StandardErrorEncoding = Encoding.UTF8
                };
                startInfo.EnvironmentVariables["NO_COLOR"] = "1";
                using (var process = Process.Start(startInfo))
                {
                    var stderr = process.StandardError.ReadToEndAsync();
                    string stdout = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    foreach (string line in SplitLines(stdout))
                    {
                        Output.Add(new PSObject(line));
                    }
                    if (stderr.Result.Trim().Length > 0)
                    {
                        Streams.Error.Add(new ErrorRecord(new RuntimeException(stderr.Result.TrimEnd()), "NativeCommandError", ErrorCategory.NotSpecified, null));
                    }
                }
            }
            finally
            {
                File.Delete(scriptFile);
                File.Delete(launcherFile);
            }
        }

        private static IEnumerable<string> SplitLines(string text)
        {
            string trimmed = text.TrimEnd('\r', '\n');
            return trimmed.Length == 0 ? new string[0] : trimmed.Split('\n');
        }

        private static string ToLiteral(object value)
        {
            switch (value)
            {
                case null:
                    return "$null";
                case bool flag:
                    return flag ? "$true" : "$false";
                default:
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    return "'" + Regex.Replace(text, "['\u2018\u2019\u201A\u201B]", "$0$0") + "'";
            }
        }

        public void Dispose()
        {
        }
    }
}
