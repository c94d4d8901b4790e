// Stand-in for AgileEAS.NET's EAS.Sessions: the session contract that SessionRecord implements.
using System;

namespace EAS.Sessions
{
    public interface ISession
    {
        Guid ID { get; }

        string DataSet { get; set; }

        IClient Client { get; }

        void Start(params object[] parameters);

        void Abandon();
    }

    public interface IClient
    {
    }
}
