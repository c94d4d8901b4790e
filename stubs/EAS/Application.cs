// Stand-in for AgileEAS.NET's EAS.Application: the members that ServiceApplication overrides and registers.
using System;
using System.Collections.Generic;

namespace EAS
{
    public abstract class Application
    {
        private static Application instance;

        public static Application Instance
        {
            get
            {
                return instance;
            }
        }

        public static void RegisterApplication(Application application)
        {
            instance = application;
        }

        public abstract string Name { get; }

        public abstract EAS.Context.IContext Context { get; }

        public abstract EAS.Objects.IContainer Container { get; }

        public abstract EAS.Sessions.ISession Session { get; }

        public abstract EAS.Workflow.IWorkflowRuntime WorkflowRuntime { get; }

        public abstract DateTime Time { get; }

        public abstract object ActiveAddIn { get; }

        public abstract IList<object> AddIns { get; }

        public abstract void OpenModule(object moduleId);

        public abstract void OpenModule(Type moduleId);

        public abstract void OpenModule(Guid moduleId);

        public abstract void CloseModule(object moduleId);

        public abstract void CloseModule();

        public abstract void CallScript(string scriptName, IDictionary<string, object> args);
    }
}

namespace EAS.Workflow
{
    public interface IWorkflowRuntime
    {
    }
}
