using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace ConnectorConfigurator.Workers
{
    /// <summary>
    /// The connector's settings: the appSettings of "&lt;connector name&gt;.config" in the service's folder,
    /// read again on every call so that a change applies without a restart. A missing key reads as null.
    /// </summary>
    public class ConfigFileWorker
    {
        private readonly string _configFilePath;

        public ConfigFileWorker(string connectorName)
        {
            _configFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, connectorName + ".config");
        }

        public string GetValue(string key)
        {
            return GetValues(new List<string> { key })[key];
        }

        public Dictionary<string, string> GetValues(List<string> keys)
        {
            var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = _configFilePath };
            var settings = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None).AppSettings.Settings;
            var values = new Dictionary<string, string>();
            foreach (string key in keys)
            {
                values[key] = settings[key]?.Value;
            }
            return values;
        }
    }
}
