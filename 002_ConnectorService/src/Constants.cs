/*
 * Supplies service-wide settings. The service name and connector name come from the appSettings of
 * the configuration file that belongs to this assembly's executable. That file is loaded once,
 * when the class is first used, and the setters only replace entries in the loaded collection.
 * Fixed timing values and the event log scope sit beside them.
 */
using ConnectorService.Properties;
using System;
using System.Configuration;

namespace ConnectorService
{
    public class Constants
    {
        /// <summary>
        /// Static initializers run in textual order, so this collection is loaded before
        /// ConnectorDescription reads ConnectorName. Nothing here saves changes back to the file.
        /// </summary>
        private static readonly KeyValueConfigurationCollection AppSettings = ConfigurationManager.OpenExeConfiguration(typeof(Constants).Assembly.Location).AppSettings.Settings;

        public static class EventLog
        {
            public static string EventLogSourceNameConst
            {
                get
                {
                    string serviceName = AppSettings["ServiceName"]?.Value;
                    // Whitespace-only values pass this check, unlike ConnectorName, which rejects
                    // them.
                    if (string.IsNullOrEmpty(serviceName))
                    {
                        throw new ArgumentNullException("App.Config contains empty a ServiceName section");
                    }
                    return serviceName;
                }
                set
                {
                    // Removing first leaves the key holding only the new value.
                    AppSettings.Remove("ServiceName");
                    AppSettings.Add("ServiceName", value);
                }
            }
            public static string ScopeConst
            {
                get { return _scopeConst; }
                set { _scopeConst = value; }
            }

            internal static string _scopeConst = "Application";
        }

        public static string ConnectorName
        {
            get
            {
                string conName = AppSettings["ConnectorName"]?.Value;
                if (string.IsNullOrWhiteSpace(conName))
                {
                    throw new ArgumentNullException("App.Config contains empty a ConnectorName section");
                }
                return conName;
            }

            set
            {
                AppSettings.Remove("ConnectorName");
                AppSettings.Add("ConnectorName", value);
            }
        }

        /// <summary>
        /// Built once during type initialization, so later sets of ConnectorName do not change it.
        /// </summary>
        internal static string ConnectorDescription = "Performs connector operations for " + ConnectorName;

        public const int DefaultNewTaskCheckIntervalMs = 2000;

        public const int SleepMSBeforeRecheckReadyTargets = 200;
    }
}
