/*
 * Drives the built program end to end through bash, one scenario per test, and checks what each
 * run leaves behind. Each test points the run at a driver folder, or at none, through a registry
 * directory of its own, and passes a state file path in the environment. Run returns only the log
 * lines written by that run. State reads the state file, so it can be called only after a run has
 * created it. Where nothing should change, the tests check that the state file was never created.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SetTouchPadStatus.Tests
{
    // Runs SetTouchPadStatus.exe through stubs/run.sh, as a user would, against what stubs/build.sh made.
    public class TouchpadTests
    {
        /// <summary>
        /// Four levels up from the test binary's base directory, taken as the repository root.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
        /// <summary>
        /// The program appends its log beside its own executable, so this is a fixed Debug/net48
        /// build path that all runs share.
        /// </summary>
        private static readonly string LogPath = Path.Combine(Root, "src/SetTouchPadStatus/SetTouchPadStatus/bin/Debug/net48/SetTouchPadStatus.log");
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder for its
        /// registry and state file.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("touchpad").FullName;

        private string StatePath
        {
            get { return Path.Combine(dir, "touchpad.state"); }
        }

        // Runs the program with a registry of its own, holding InstalledDir when installedDir is given,
        // and returns the log lines that this run wrote.
        private string Run(string installedDir, params string[] args)
        {
            string registry = Path.Combine(dir, "registry");
            if (installedDir != null)
            {
                string key = Path.Combine(registry, "LocalMachine/software/asus/asus smart gesture");
                Directory.CreateDirectory(key);
                File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"InstalledDir\" type=\"string\">" + installedDir + "</value></values>");
            }
            // The log only grows, so its length before the run marks where this run's lines begin.
            long logLength = File.Exists(LogPath) ? new FileInfo(LogPath).Length : 0;

            ProcessStartInfo start = new ProcessStartInfo("bash") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(Root, "stubs/run.sh"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["MONO_REGISTRY_PATH"] = registry;
            start.Environment["ASUSTP_STATE"] = StatePath;
            using (Process process = Process.Start(start))
            {
                // Reading stdout to the end before waiting keeps a full pipe from blocking the
                // child process.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }

            using (StreamReader log = new StreamReader(LogPath))
            {
                log.BaseStream.Seek(logLength, SeekOrigin.Begin);
                return log.ReadToEnd();
            }
        }

        private string State()
        {
            // Trim drops the trailing newline, so the file compares equal to strings such as "1
            // 0".
            return File.ReadAllText(StatePath).Trim();
        }

        [Fact]
        public void CurrentDriverForceDisablesThenGivesBackTheUsersSetting()
        {
            string driver = Path.Combine(Root, "build/asus/");

            string log = Run(driver, "1");
            Assert.Matches(@"\[\d+\] SetTouchPadStatus arg : 1", log);
            Assert.Contains("force disable TP result = success", log);
            Assert.Equal("1 1", State());

            Assert.Contains("set to user's setting result = success", Run(driver));
            Assert.Equal("1 0", State());
        }

        [Fact]
        public void OlderDriverSwitchesTheStatusOffThenOn()
        {
            string driver = Path.Combine(Root, "build/asus-old/");

            Assert.Contains("pATPDLL_SetTPStatusHighPriority is null", Run(driver, "1"));
            Assert.Equal("0 0", State());

            Run(driver);
            Assert.Equal("1 0", State());
        }

        [Fact]
        public void WithoutAsusSmartGestureNothingChanges()
        {
            string log = Run(null, "1");

            Assert.Contains("SetTouchPadStatus start", log);
            Assert.Contains("SetTouchPadStatus end", log);
            Assert.DoesNotContain("g_hTPLib", log);
            Assert.False(File.Exists(StatePath));
        }

        [Fact]
        public void DriverFolderWithoutTheDllChangesNothing()
        {
            // The trailing slash matches the form of the driver folders above, but this folder
            // holds no DLL.
            string log = Run(dir + "/", "1");

            Assert.Contains("ATPDLL_GetTPStatus fail.", log);
            Assert.False(File.Exists(StatePath));
        }
    }
}
