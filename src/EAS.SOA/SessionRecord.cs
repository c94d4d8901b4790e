/*
 * Minimal ISession that only stores an ID and a data set name; it has no client, and starting or
 * abandoning it does nothing.
 */
using System;
using EAS.Sessions;
namespace SessionStore
{
    internal class SessionRecord : ISession
    {
        private Guid id;
        private string dataSet;

        public Guid ID
        {
            get
            {
                return id;
            }
            // Only code in the same assembly can assign the ID.
            internal set
            {
                id = value;
            }
        }

        public string DataSet
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        public IClient Client
        {
            get
            {
                // Always null, so callers never get a client from this record.
                return null;
            }
        }

        public void Start(params object[] parameters)
        {
        }

        public void Abandon()
        {
        }

    }
}
