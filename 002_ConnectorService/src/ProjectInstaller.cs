/*
 * Installs the service with the designer's account and start settings, then replaces the fixed
 * description and service name with configured values.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.ServiceProcess;

namespace ConnectorService {
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer {
        public ProjectInstaller() {
            InitializeComponent();
            this.ServiceInstaller.Description = Constants.ConnectorDescription;
            this.ServiceInstaller.ServiceName = Constants.EventLog.EventLogSourceNameConst;
        }
    }
}
