// Stand-in for AgileEAS.NET's SOA engine, which hosts the distributed services and is not rebuilt here;
// SerializeHelper has nothing to prepare for it.
using EAS.Loggers;

namespace EAS.SOA
{
    public class MainBootStrap
    {
        public void Start()
        {
            Logger.Info("SOA engine started");
        }

        public void Stop()
        {
            Logger.Info("SOA engine stopped");
        }
    }
}

namespace EAS.Serialization
{
    public static class SerializeHelper
    {
        public static void Initialize()
        {
        }
    }
}
