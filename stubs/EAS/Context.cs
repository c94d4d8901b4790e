// Stand-in for AgileEAS.NET's EAS.Context: one context for the process, holding one container.
using EAS.Objects;

namespace EAS.Context
{
    public interface IContext
    {
        IContainer Container { get; }
    }

    public static class ContextHelper
    {
        private static readonly IContext context = new ProcessContext();

        public static IContext GetContext()
        {
            return context;
        }

        private class ProcessContext : IContext
        {
            private readonly IContainer container = new Container();

            public IContainer Container
            {
                get
                {
                    return container;
                }
            }
        }
    }
}
