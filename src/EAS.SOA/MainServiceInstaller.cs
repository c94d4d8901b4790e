/*
 * Registers the service to start automatically under LocalSystem. A non-empty name from the shared
 * state gives per-instance service and display names; otherwise the fixed default names are used.
 */
using System.ComponentModel;
using System.Configuration.Install;
using SessionStore;
using LazySingletons;
using System.ServiceProcess;

namespace EAS.SOA
{
  [RunInstaller(true)]
  public class MainServiceInstaller : Installer
  {
    private IContainer components;
    private ServiceInstaller serviceInstaller;
    private ServiceProcessInstaller serviceProcessInstaller;

    public MainServiceInstaller()
    {
      string instanceName = SharedState.GetInstance().GetName();
      if (string.IsNullOrEmpty(instanceName))
        InitializeComponent();
      else
        InitializeComponent(instanceName);
    }

    /// <summary>
    /// For instance name "A" this gives service name "EAS.SOA.Server_A" and display name "EAS SOA
    /// Server (A)".
    /// </summary>
    private void InitializeComponent(string instanceName)
    {
      serviceInstaller = new ServiceInstaller();
      serviceProcessInstaller = new ServiceProcessInstaller();
      serviceInstaller.Description = "EAS SOA application server.";
      serviceInstaller.DisplayName = "EAS SOA Server (" + instanceName + ")";
      serviceInstaller.ServiceName = "EAS.SOA.Server_" + instanceName;
      serviceInstaller.StartType = ServiceStartMode.Automatic;
      serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
      serviceProcessInstaller.Password = null;
      serviceProcessInstaller.Username = null;
      Installers.AddRange(new Installer[] { serviceInstaller, serviceProcessInstaller });
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      serviceInstaller = new ServiceInstaller();
      serviceProcessInstaller = new ServiceProcessInstaller();
      serviceInstaller.Description = "EAS SOA application server.";
      serviceInstaller.DisplayName = "EAS SOA Server";
      serviceInstaller.ServiceName = "EAS.SOA.Server";
      serviceInstaller.StartType = ServiceStartMode.Automatic;
      serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
      serviceProcessInstaller.Password = null;
      serviceProcessInstaller.Username = null;
      Installers.AddRange(new Installer[] { serviceInstaller, serviceProcessInstaller });
    }
  }
}
