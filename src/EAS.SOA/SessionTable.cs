/*
 * Declares a dictionary of sessions keyed by a long, adding no members of its own.
 */
using System.Collections.Generic;

namespace SessionStore
{
    internal class SessionTable : Dictionary<long, EAS.Sessions.ISession>
    {
    }
}
