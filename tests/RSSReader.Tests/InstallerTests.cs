/*
 * Runs Setup.Main as the installer would and checks the machine it acts on: the Run registry
 * value, the desktop shortcut file and whether the program was launched. The static constructor
 * points Mono's registry and the desktop folder into a temporary folder for this run, so the tests
 * never write to the real user's settings. Results are read back from there, and the launch check
 * scans /proc, so these tests need Linux.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace RSSReader.Tests
{
    public class InstallerTests
    {
        /// <summary>
        /// Environment.TickCount makes the folder name differ between runs, so a registry or
        /// desktop left by an earlier run doesn't leak into this one.
        /// </summary>
        private static readonly string _Machine = Path.Combine(Path.GetTempPath(), "installer-" + Environment.TickCount);
        private static readonly string _Shortcut = Path.Combine(_Machine, "Desktop", "RSSReader.lnk");
        private static readonly string _Program = typeof(RSSreaderForm).Assembly.Location;

        static InstallerTests()
        {
            // Set in the static constructor so both hold before any test reaches Registry or the
            // desktop folder lookup.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_Machine, "registry"));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(_Machine, "Desktop"));
        }

        private static object RunValue()
        {
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
            {
                // Gives null when no BrariRioWidget value was written, which the uninstall and
                // empty-step tests rely on.
                return run.GetValue("BrariRioWidget");
            }
        }

        /// <summary>
        /// Ids of the running processes whose command line names the program.
        /// </summary>
        private static int[] ProgramProcesses()
        {
            // A process can end between listing /proc and reading its cmdline, so an IOException
            // counts as no match instead of failing the scan.
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(id => id.All(char.IsDigit))
                .Where(id => { try { return File.ReadAllText("/proc/" + id + "/cmdline").Contains(_Program); } catch (IOException) { return false; } })
                .Select(int.Parse).ToArray();
        }

        [Fact]
        public void Install_WithEachStepOn_ThenUninstall_RemovesThem()
        {
            Assert.Equal(0, Setup.Setup.Main(new[] { "install", "RUN_STARTUP=1", "DESKTOP_SHORTCUT=1", "RUNON_FINISH=1" }));

            Assert.Equal(_Program, RunValue());
            Assert.Equal("TargetPath=" + _Program + "\nDescription=Launch RSSReader\n", File.ReadAllText(_Shortcut));
            int[] started = new int[0];
            // Install can return before the launched program shows up in /proc, so the scan is
            // retried every 100 ms, for up to about 10 seconds, before asserting exactly one
            // match.
            for (int wait = 0; wait < 100 && started.Length == 0; wait++)
            {
                Thread.Sleep(100);
                started = ProgramProcesses();
            }
            Assert.Single(started);
            // Killing the launched program keeps it from outliving the test and from being counted
            // by the empty-step test.
            System.Diagnostics.Process.GetProcessById(started[0]).Kill();

            Assert.Equal(0, Setup.Setup.Main(new[] { "uninstall" }));
            Assert.Null(RunValue());
            Assert.False(File.Exists(_Shortcut));
        }

        [Fact]
        public void Install_WithEachStepEmpty_DoesNone()
        {
            // An empty value leaves that step out, so none of the three runs; the one-second sleep
            // gives a wrongly launched program time to appear before the /proc check.
            Assert.Equal(0, Setup.Setup.Main(new[] { "install", "RUN_STARTUP=", "DESKTOP_SHORTCUT=", "RUNON_FINISH=" }));

            Thread.Sleep(1000);
            Assert.Null(RunValue());
            Assert.False(File.Exists(_Shortcut));
            Assert.Empty(ProgramProcesses());
        }

        [Fact]
        public void Install_WithAParameterMissing_FailsWithItsMessage()
        {
            StringWriter error = new StringWriter();
            // Redirecting standard error lets the message Setup.Main prints on failure be compared
            // exactly.
            Console.SetError(error);

            // RUNON_FINISH is absent, not empty, so Install throws and Setup.Main returns 1; the
            // Run value stays unset even though RUN_STARTUP=1 was given.
            Assert.Equal(1, Setup.Setup.Main(new[] { "install", "RUN_STARTUP=1", "DESKTOP_SHORTCUT=1" }));

            Assert.Equal("The RUNON_FINISH parameter has not been provided for the RSSReader.Installation.InstallerRegistry class.", error.ToString().Trim());
            Assert.Null(RunValue());
        }
    }
}
