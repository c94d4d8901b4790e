/*
 * Tests the server end to end by launching the executable under mono or mono-service with
 * redirected input and output, then checking the console run, the usage text, uninstall and
 * shutdown on SIGTERM. Other tests call into the assembly in this process to check installer
 * naming and per-thread sessions. Start builds each child process, and Run drives a one-shot
 * console run, requiring exit code 0 within the time limits.
 */
using System;
using System.Diagnostics;
using System.IO;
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
        /// <summary>
        /// CodeBase is a file URI, and LocalPath turns it into the path that is passed, quoted, to
        /// mono and mono-service.
        /// </summary>
        private static readonly string Exe = new Uri(typeof(ServiceApplication).Assembly.CodeBase).LocalPath;

        private static Process Start(string file, string arguments, bool trace)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            if (trace)
            {
                // Mono sends Trace output to standard output when MONO_TRACE_LISTENER is
                // Console.Out, so messages that reach the logger's trace fallback become readable
                // by the test.
                info.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
            }
            return Process.Start(info);
        }

        private static string Run(string arguments, bool trace)
        {
            using (Process process = Start("mono", "\"" + Exe + "\" " + arguments, trace))
            {
                // The newline supplies the key press a console run waits for, and closing input
                // lets any later read see end of input instead of blocking.
                process.StandardInput.Write("x\n");
                process.StandardInput.Close();
                // Output is read asynchronously before waiting for exit, so a full pipe cannot
                // stall the child while the test waits; each wait is allowed up to 30 seconds.
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Assert.True(output.Wait(30000) && process.WaitForExit(30000));
                Assert.Equal(0, process.ExitCode);
                return output.Result;
            }
        }

        [Fact]
        public void ConsoleCommandRunsTheServerUntilAKey()
        {
            string output = Run("-c", false);
            Assert.Contains("Info: Starting SOA server...", output);
            // The second assertion expects the Boot_Info text followed by a platform word.
            Assert.Contains("Info: SOA server started on x86", output);
        }

        [Fact]
        public void UnknownCommandPrintsTheUsage()
        {
            // Six non-empty lines are expected: the usage line plus the five option lines, string
            // ids 712 through 828.
            string[] lines = Run("-x", false).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(6, lines.Length);
            Assert.StartsWith("Usage:", lines[0]);
            Assert.Contains("-c, /c", lines[1]);
        }

        [Fact]
        public void UninstallCommandNeitherFailsNorPrintsTheUsage()
        {
            // Tracing is on here, so any message logged during uninstall would appear in the
            // output and break the comparison with the empty string.
            Assert.Equal("", Run("/u name=beta", true));
        }

        [Fact]
        public void InstallerIsNamedAfterTheInstance()
        {
            // Main runs inside this process, and the assertions require it to leave the instance
            // name where a new MainServiceInstaller picks it up, upper-cased as ALPHA.
            typeof(ServiceApplication).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-i", "name=alpha" } });
            ServiceInstaller named = new MainServiceInstaller().Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("EAS.SOA.Server_ALPHA", named.ServiceName);
            Assert.Equal("EAS SOA Server (ALPHA)", named.DisplayName);

            // Clearing the shared name restores the default service name and keeps it from leaking
            // into other tests.
            SharedState.GetInstance().SetName(null);
            Assert.Equal("EAS.SOA.Server", new MainServiceInstaller().Installers.OfType<ServiceInstaller>().Single().ServiceName);
        }

        private static bool CatchesSigterm(int pid)
        {
            // "SigCgt:" is 7 characters, so Substring(7) leaves the hex mask of the signals the
            // process catches.
            string caught = File.ReadAllLines("/proc/" + pid + "/status").First(l => l.StartsWith("SigCgt:"));
            // SIGTERM is signal 15, which is bit 14 (0x4000), so a mask of 0000000000004002
            // returns true.
            return (Convert.ToUInt64(caught.Substring(7).Trim(), 16) & 0x4000) != 0;
        }

        [Fact]
        public void ServiceRunsUnderMonoServiceUntilSigterm()
        {
            // A fresh lock file for each run keeps earlier or concurrent runs from sharing one.
            string lockFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock");
            using (Process process = Start("mono-service", "--no-daemon -l:" + lockFile + " \"" + Exe + "\"", true))
            {
                try
                {
                    Task<string> line = process.StandardOutput.ReadLineAsync();
                    Assert.True(line.Wait(30000));
                    // The first output line shows that OnStart has begun.
                    Assert.Equal("Info: Starting SOA server...", line.Result);
                    // mono-service catches SIGTERM only once OnStart has returned
                    for (int i = 0; i < 300 && !CatchesSigterm(process.Id); i++)
                    {
                        // The loop polls for up to 300 × 100 ms = 30 seconds; if SIGTERM is still
                        // not caught by then, the signal is sent anyway.
                        Thread.Sleep(100);
                    }
                    Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                    Task<string> rest = process.StandardOutput.ReadToEndAsync();
                    Assert.True(rest.Wait(30000));
                    // The stop message from the SOA engine shows that OnStop ran after SIGTERM.
                    Assert.Contains("Info: SOA engine stopped", rest.Result);
                    Assert.True(process.WaitForExit(30000));
                }
                finally
                {
                    // If an assertion fails first, this kill keeps mono-service from outliving the
                    // test.
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }

        [Fact]
        public void EachThreadHasItsOwnSession()
        {
            // The session is per thread: the same thread gets the same instance again, while
            // another thread gets a different, non-null one.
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

        [Fact]
        public void ThreadsAskingAtOnceEachGetTheirSession()
        {
            ServiceApplication application = null;
            int failures = 0;
            // The barrier's post-phase action runs once per round after all 16 threads arrive, so
            // each of the 5000 rounds starts with a new ServiceApplication whose first Session
            // access is contended by all 16 threads.
            Barrier barrier = new Barrier(16, b => application = new ServiceApplication());
            Thread[] threads = new Thread[16];
            for (int i = 0; i < threads.Length; i++)
            {
                threads[i] = new Thread(() =>
                {
                    for (int round = 0; round < 5000; round++)
                    {
                        barrier.SignalAndWait();
                        try
                        {
                            // Both reads happen on one thread and must return one session; a
                            // mismatch or exception is counted rather than thrown, because an
                            // assertion failing in a worker thread would not fail the test.
                            Assert.Same(application.Session, application.Session);
                        }
                        catch (Exception)
                        {
                            Interlocked.Increment(ref failures);
                        }
                    }
                });
                threads[i].Start();
            }
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
            // All 16 × 5000 = 80000 checks must pass.
            Assert.Equal(0, failures);
        }
    }
}
