/*
 * Read-only configuration view: debug and dashboard flags, the request execution type, the script
 * path and the response queue, plus a method that returns the response script path.
 */
using ConnectorService.Enums;

namespace ConnectorService.Interfaces
{
    public interface IConfigFileWorker
    {
        /// <summary>
        /// service response config
        /// </summary>
        string GetServiceResponseCongifScriptPath();

        bool IsDebugMode { get; }

        bool EnableDashboard { get; }

        RequestExecutionTypes RequestExecutionType { get; }

        string PowershellScriptPath { get; }

        string ResponseQuery { get; }

    }
}
