/*
 * Holds two constant messages for starting and stopping the SOA server.
 */
namespace EAS.SOA
{
  internal static class SOAServerResources
  {
    internal const string Boot_Info = "SOA server started on";
    internal const string Unshell_Error = "Stopping the SOA server failed.";
  }
}
