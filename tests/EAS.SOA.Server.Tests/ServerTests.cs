using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using EAS.Sessions;
using LazySingletons;
using ServiceApp;
using Xunit;

namespace EAS.SOA.Server.Tests
{
    public class ServerTests
    {
        private static readonly string Exe = new Uri(typeof(ServiceApplication).Assembly.CodeBase).LocalPath;

        private static Process Start(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
            return Process.Start(info);
        }

        private static string Run(string arguments)
        {
            using (Process process = Start("mono", "\"" + Exe + "\" " + arguments))
            {
                process.StandardInput.Write("x\n");
                process.StandardInput.Close();
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Assert.True(output.Wait(30000) && process.WaitForExit(30000));
                Assert.Equal(0, process.ExitCode);
                return output.Result;
            }
        }

        [Fact]
        public void ConsoleCommandRunsTheServerUntilAKey()
        {
            string output = Run("-c");
            Assert.Contains("Info: Starting SOA server...", output);
            Assert.Contains("Info: SOA server started on x86", output);
        }

        [Fact]
        public void UnknownCommandPrintsTheUsage()
        {
            string[] lines = Run("-x").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(6, lines.Length);
            Assert.StartsWith("Usage:", lines[0]);
            Assert.Contains("-c, /c", lines[1]);
        }

        [Fact]
        public void UninstallCommandNeitherFailsNorPrintsTheUsage()
        {
            Assert.Equal("", Run("/u name=beta"));
        }

        [Fact]
        public void InstallerIsNamedAfterTheInstance()
        {
            typeof(ServiceApplication).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-i", "name=alpha" } });
            ServiceInstaller named = new MainServiceInstaller().Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("EAS.SOA.Server_ALPHA", named.ServiceName);
            Assert.Equal("EAS SOA Server (ALPHA)", named.DisplayName);

            SharedState.GetInstance().SetName(null);
            Assert.Equal("EAS.SOA.Server", new MainServiceInstaller().Installers.OfType<ServiceInstaller>().Single().ServiceName);
        }

        [Fact]
        public void EachThreadHasItsOwnSession()
        {
            ServiceApplication application = new ServiceApplication();
            ISession session = application.Session;
            ISession other = null;
            Thread thread = new Thread(() => other = application.Session);
            thread.Start();
            thread.Join();
            Assert.Same(session, application.Session);
            Assert.NotNull(other);
            Assert.NotSame(session, other);
        }
    }
}
