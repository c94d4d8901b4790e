/*
 * Supplies the server's application object. It runs the main service either under the service
 * control manager or directly with a console logger, and keeps one session record per managed
 * thread. Context and Container are fetched from the context helper on every access, not stored.
 * Module, script and workflow members do nothing or return null, and add-in members throw.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Threading;
using EAS.Loggers;
using EAS.Objects;
using EAS.Objects.Lifecycle;
using EAS.Sessions;
using EAS.Workflow;

namespace ServiceApp
{
    internal partial class ServiceApplication : EAS.Application
    {
        /// <summary>
        /// Maps managed thread IDs to session records; only the Session getter uses it, under a
        /// lock on this instance.
        /// </summary>
        private SessionStore.SessionTable sessions;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServiceApplication()
        {
            RegisterApplication(this);
            sessions = new SessionStore.SessionTable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartServices()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new EAS.SOA.MainService()
            };
            // ServiceBase.Run blocks until the services it was given stop.
            ServiceBase.Run(ServicesToRun);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterLogger()
        {
            IContainer c = EAS.Context.ContextHelper.GetContext().Container;
            string name = "Logger";
            // Both the component info entry and the component itself are cleared so the new
            // "Logger" registration replaces any earlier one.
            if (c.ComponentInfos.ContainsKey(name))
            {
                c.ComponentInfos.Remove(name);
            }
            if (c.HasComponent(name))
            {
                c.RemoveComponent(name);
            }
            c.AddComponent(name, typeof(ILogger), typeof(ConsoleLogger), LifestyleType.Singleton);
            // The logger swap happens before Start, so the console logger is already registered
            // when the service starts.
            new EAS.SOA.MainService().Start();
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "Server";
            }
        }

        public override EAS.Context.IContext Context
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EAS.Context.ContextHelper.GetContext();
            }
        }

        public override IContainer Container
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Context.Container;
            }
        }

        public override ISession Session
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A record is created on a thread's first access; a thread with ID 7 that asks
                // twice gets the same record. Records are never removed here, so a later thread
                // reusing ID 7 also gets it.
                long current = Thread.CurrentThread.ManagedThreadId;
                // The lock serializes the check and add on the table that all threads share.
                lock (this)
                {
                    if (!sessions.ContainsKey(current))
                    {
                        sessions.Add(current, new SessionStore.SessionRecord());
                    }
                    return sessions[current];
                }
            }
        }

        public override IWorkflowRuntime WorkflowRuntime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // No workflow runtime exists here, so callers must handle null.
                return null;
            }
        }

        public override DateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Every OpenModule and CloseModule overload accepts the call and does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OpenModule(object moduleId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OpenModule(System.Type moduleId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OpenModule(System.Guid moduleId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CloseModule(object moduleId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CloseModule()
        {
        }

        public override object ActiveAddIn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Add-in members throw NotSupportedException instead of returning an empty value.
                throw new NotSupportedException();
            }
        }

        public override IList<object> AddIns
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                throw new NotSupportedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CallScript(string scriptName, IDictionary<string, object> args)
        {
        }
    }
}
