using System.Collections.Generic;

namespace SessionStore2
{
    internal class Session : Dictionary<long, EAS.Sessions.ISession>
    {
    }
}
