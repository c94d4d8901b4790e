/*
 * Holds one process-wide name in an instance created lazily on first GetInstance; the name stays
 * null until SetName is called.
 */
using SessionStore;
namespace LazySingletons
{
    internal class SharedState
    {
        private static SharedState instance;
        private static readonly object syncRoot = new object();
        private string name;

        public static SharedState GetInstance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    // The check is repeated inside the lock so that threads racing past the first
                    // check create only one instance.
                    if (instance == null)
                    {
                        instance = new SharedState();
                    }
                }
            }
            return instance;
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }
    }
}
