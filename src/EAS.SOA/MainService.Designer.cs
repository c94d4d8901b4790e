using System.ServiceProcess;

namespace EAS.SOA
{
  public partial class MainService
  {
    private static void PrepareService(ServiceBase service)
    {
      service.AutoLog = false;
      service.CanStop = true;
    }
  }
}
