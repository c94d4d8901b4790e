// Stand-in for AgileEAS.NET's EAS.Loggers: the console logger and the static Logger that src/ calls.
using System;
using System.Diagnostics;
using EAS.Objects;

namespace EAS.Loggers
{
    public interface ILogger
    {
        void Info(string message);

        void Error(string message);

        void Error(Exception exception);
    }

    public class ConsoleLogger : ILogger
    {
        public void Info(string message)
        {
            Write("Info", message);
        }

        public void Error(string message)
        {
            Write("Error", message);
        }

        public void Error(Exception exception)
        {
            Write("Error", exception.ToString());
        }

        protected virtual void Write(string level, string message)
        {
            Console.WriteLine(level + ": " + message);
        }
    }

    public static class Logger
    {
        private static readonly ILogger trace = new TraceLogger();

        private static ILogger Current
        {
            get
            {
                IContainer container = EAS.Context.ContextHelper.GetContext().Container;
                return container.HasComponent("Logger") ? (ILogger)container.GetComponentInstance("Logger") : trace;
            }
        }

        public static void Info(string message)
        {
            Current.Info(message);
        }

        public static void Error(string message)
        {
            Current.Error(message);
        }

        public static void Error(Exception exception)
        {
            Current.Error(exception);
        }

        private class TraceLogger : ConsoleLogger
        {
            protected override void Write(string level, string message)
            {
                Trace.WriteLine(message, level);
            }
        }
    }
}
