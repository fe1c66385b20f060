using System.ServiceProcess;

namespace ConnectorService {
    partial class ProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Permet de nettoyer les ressources utilisées.
        /// </summary>
        /// <param name="disposing">True si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Code généré par le Concepteur de composants

        /// </summary>
        private void InitializeComponent() {
            this.serviceProcessInstaller1 = new ServiceProcessInstaller();
            this.ServiceInstaller = new ServiceInstaller();

            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = ServiceAccount.LocalService;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // ServiceInstaller
            // 
            this.ServiceInstaller.Description = "Performs connector operations for windows local";
            this.ServiceInstaller.ServiceName = "LorneTix WinLocal ConnectorService";
            this.ServiceInstaller.StartType = ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.ServiceInstaller});
        }

        #endregion

        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller ServiceInstaller;
    }
}
