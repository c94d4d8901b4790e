/*
 * Maps integer ids to the server's command-line switches, the uninstall error message and the
 * lines of the usage text, and Get returns the text for an id.
 */
using System.Collections.Generic;

namespace Strings
{
    internal static class StringTable
    {
        private static readonly Dictionary<int, string> strings = new Dictionary<int, string>
        {
            { 604, "-c" },
            { 616, "/c" },
            { 628, "-i" },
            { 636, "/i" },
            { 644, "-u" },
            { 652, "/u" },
            { 660, "Uninstalling the service failed." },
            { 712, "Usage: EAS.SOA.Server.x64.exe [command] [name=INSTANCE]" },
            { 748, "  -c, /c          run the server in this console until a key is pressed" },
            { 768, "  -i, /i          install the service" },
            { 788, "  -u, /u          uninstall the service" },
            { 808, "  name=INSTANCE   name the service EAS.SOA.Server_INSTANCE" },
            { 828, "  (no argument)   run as a service" }
        };

        internal static string Get(int id)
        {
            // The ids are sparse rather than a range, and an id missing from the table makes the
            // indexer throw KeyNotFoundException.
            return strings[id];
        }
    }
}
