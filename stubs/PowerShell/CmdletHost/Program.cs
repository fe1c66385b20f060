// Stand-in for the PowerShell host that loads the project's cmdlet modules: loads a module assembly,
// finds the cmdlet by its [Cmdlet] verb-noun, binds "-Name value" pairs to its parameters, runs it
// through the System.Management.Automation stand-in and prints each output object as JSON.
// Usage: mono CmdletHost.exe <module.dll> <Verb-Noun> [-Name value]...
using System;
using System.Globalization;
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using Newtonsoft.Json;

namespace CmdletHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Every parameter must come as a name followed by a value, so a switch parameter or a
            // positional argument, which PowerShell accepts on its own, is turned away here with
            // exit code 2.
            if (args.Length < 2 || args.Length % 2 != 0)
            {
                Console.Error.WriteLine("Usage: CmdletHost.exe <module.dll> <Verb-Noun> [-Name value]...");
                return 2;
            }
            Type cmdletType = Assembly.LoadFrom(args[0]).GetTypes().FirstOrDefault(type =>
            {
                var attribute = type.GetCustomAttribute<CmdletAttribute>();
                return attribute != null && string.Equals(attribute.VerbName + "-" + attribute.NounName, args[1], StringComparison.OrdinalIgnoreCase);
            });
            if (cmdletType == null)
            {
                Console.Error.WriteLine($"The term '{args[1]}' is not recognized as a cmdlet of {args[0]}.");
                return 1;
            }
            using (var powershell = PowerShell.Create().AddCommand(new CmdletInfo(args[1], cmdletType)))
            {
                try
                {
                    for (int i = 2; i < args.Length; i += 2)
                    {
                        string name = args[i].TrimStart('-');
                        PropertyInfo property = cmdletType.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        powershell.AddParameter(name, property == null ? args[i + 1] : Convert(args[i + 1], property.PropertyType));
                    }
                    foreach (PSObject output in powershell.Invoke())
                    {
                        Console.WriteLine(JsonConvert.SerializeObject(output.ImmediateBaseObject, Formatting.Indented));
                    }
                }
                catch (Exception ex)
                {
                    powershell.Streams.Error.Add(new ErrorRecord(ex.InnerException ?? ex, ex.GetType().Name, ErrorCategory.NotSpecified, null));
                }
                foreach (ErrorRecord error in powershell.Streams.Error)
                {
                    Console.Error.WriteLine($"{args[1]} : {error}");
                    Console.Error.WriteLine($"    + CategoryInfo: {error.CategoryInfo.GetMessage(CultureInfo.InvariantCulture)}");
                }
                return powershell.Streams.Error.Count > 0 ? 1 : 0;
            }
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(DateTime)) return DateTime.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(value.TrimStart('$'));
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            return JsonConvert.DeserializeObject(value, type);
        }
    }
}
