/*
 * Base for these cmdlets, giving each a mandatory ConnectionString parameter in the first
 * position.
 */
using System.Management.Automation;

namespace ConnectorDAL.Powershell
{
    public abstract class BaseCmdl : PSCmdlet
    {
        [Parameter(Mandatory = true,Position = 0, HelpMessage = "Connection string to DataBase")]
        public string ConnectionString { get; set; }
    }
}
