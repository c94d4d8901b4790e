/*
 * Chooses how the server process runs from its command line. With no arguments it hands the
 * service to the Windows service control manager. With arguments it either runs the service in the
 * console, installs or uninstalls this assembly through a transacted installer, or prints usage
 * text.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using System.Runtime.CompilerServices;
using LazySingletons;
using ServiceApp;
using Strings;

namespace ServiceInstallerHost
{
    internal static class Bootstrap
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                if (args.Length > 1)
                {
                    try
                    {
                        // The part after the first '=' is uppercased, so "/Name=Svc1" becomes
                        // "SVC1"; without an '=' the index throws and the empty catch leaves the
                        // shared name unchanged.
                        string nameArgument = args[1].ToLower();
                        SharedState.GetInstance().SetName(nameArgument.Split(new char[] { '=' })[1].ToUpper());
                    }
                    catch
                    {
                    }
                }
                string assemblyFile = Assembly.GetExecutingAssembly().Location;

                string[] installArgs = { };
                AssemblyInstaller installer = new AssemblyInstaller(assemblyFile, installArgs);

                TransactedInstaller transactedInstaller = new TransactedInstaller();
                // The TransactedInstaller rolls back the whole operation if any installer step
                // fails.
                transactedInstaller.Installers.Add(installer);

                string command = args[0].ToLower();
                // Each command matches either of two table entries after lowercasing; this branch
                // runs the service in the console and waits for a key before exiting.
                if (command == StringTable.Get(604) || command == StringTable.Get(616))
                {
                    new ServiceApplication().RegisterLogger();
                    Console.ReadKey();
                    return;
                }
                if (command == StringTable.Get(628) || command == StringTable.Get(636))
                {
                    transactedInstaller.Install(new Hashtable());
                    return;
                }
                if (command == StringTable.Get(644) || command == StringTable.Get(652))
                {
                    try
                    {
                        transactedInstaller.Uninstall(null);
                    }
                    catch (Exception ex)
                    {
                        // Uninstall failures are logged instead of rethrown, so the process still
                        // exits normally.
                        EAS.Loggers.Logger.Error(ex);
                        EAS.Loggers.Logger.Info(StringTable.Get(660));
                    }
                    return;
                }

                // Any other first argument prints the usage lines and waits for a key.
                Console.WriteLine(StringTable.Get(712));
                Console.WriteLine(StringTable.Get(748));
                Console.WriteLine(StringTable.Get(768));
                Console.WriteLine(StringTable.Get(788));
                Console.WriteLine(StringTable.Get(808));
                Console.WriteLine(StringTable.Get(828));
                Console.ReadKey();
            }
            else
            {
                new ServiceApplication().StartServices();
            }
        }
    }
}
