/*
 * Exercises the environment-facing checks of ACTPreInstallCheck against the real host: the
 * account, its folders, running processes, the screen, a TCP port, the application data folder and
 * a file's version. Each test prepares what it needs on disk, in the environment or on the
 * network, then calls one check and asserts its result. The tests run one at a time because they
 * share these resources.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.CSharp;
using Xunit;

namespace InstallChecker.Tests
{
    // Run under Mono with MONO_IOMAP=all, under Xvfb at 1024x768, as root (README).
    public class EnvironmentChecksTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test method, so every test gets its own
        /// checker.
        /// </summary>
        private readonly ACTPreInstallCheck checker = new ACTPreInstallCheck();

        [Fact]
        public void GetLoggedOnUserIsAdminTellsWhetherTheUserIsAnAdministrator()
        {
            // Only the root account is expected to count as an administrator, so under any other
            // account the check must return false.
            Assert.Equal(Environment.UserName == "root", checker.GetLoggedOnUserIsAdmin());
        }

        [Fact]
        public void TheUsersDocumentsAreWritableAndLocal()
        {
            Assert.True(checker.CanIWriteToMyDocs());
            Assert.False(checker.IsMyDocUNC());
        }

        [Fact]
        public void GetEnvironmentVarsKeepsTheUsersFolders()
        {
            Environment.SetEnvironmentVariable("USERPROFILE", @"C:\Documents and Settings\pat");
            checker.GetEnvironmentVars();
            // lUserDocandSet is private and static, so it is read by reflection, and its value
            // outlives this checker instance.
            Assert.Equal(@"C:\Documents and Settings\pat", typeof(ACTPreInstallCheck).GetField("lUserDocandSet", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void GetRunningProcessesNamesARunningProcess()
        {
            // Copying sleep under a new name makes the probe's process name icprobe, which the
            // check is expected to report.
            string program = Path.Combine(Path.GetTempPath(), "icprobe");
            File.Copy("/bin/sleep", program, true);
            // The 30-second sleep keeps the probe alive well past the first check.
            using (Process probe = Process.Start(program, "30"))
            {
                Assert.Equal("icprobe", checker.GetRunningProcesses("icprobe"));
                probe.Kill();
                // Waiting for exit makes sure the process is gone before the second check, which
                // expects null once no process has that name.
                probe.WaitForExit();
            }
            Assert.Null(checker.GetRunningProcesses("icprobe"));
        }

        [Fact]
        public void CheckMSSQLFoldersWarnsOfAnotherInstanceFolder()
        {
            // The check's C:\Program Files\Microsoft SQL Server, as Mono maps it: a folder under the current one.
            const string sqlFolder = "C:/Program Files/Microsoft SQL Server";
            // A folder named 80 alone is expected not to warn; only the MSSQL.1 folder added next
            // turns the result into a warning.
            Directory.CreateDirectory(sqlFolder + "/80");
            Assert.Null(checker.CheckMSSQLFolders());
            Directory.CreateDirectory(sqlFolder + "/MSSQL.1");
            Assert.Equal("(WARNING) Another MSSQL folder was found.", checker.CheckMSSQLFolders());
            // Deleting the whole tree leaves no such folder, and the check again returns null.
            Directory.Delete(sqlFolder, true);
            Assert.Null(checker.CheckMSSQLFolders());
        }

        [Fact]
        public void GetVideoPassesAt1024x768()
        {
            // Null means no complaint, which relies on the screen size the class comment gives.
            Assert.Null(checker.GetVideo());
        }

        [Fact]
        public void IsTcpIpEnabledFailsWhenItsPortIsTaken()
        {
            // With no other listener on port 65000, the check is expected to pass.
            Assert.True(checker.IsTcpIpEnabled());
            // Taking port 65000 on every address is expected to make the check fail.
            var other = new TcpListener(IPAddress.Any, 65000);
            other.Start();
            try
            {
                Assert.False(checker.IsTcpIpEnabled());
            }
            finally
            {
                // Stopping in finally frees the port even when the assertion throws.
                other.Stop();
            }
        }

        [Fact]
        public void CanIWriteToAppDataReportsWhatStopsIt()
        {
            // A profile laid out as on Vista, in a folder not named after the account.
            string top = Path.Combine(Path.GetTempPath(), "installchecker-profiles");
            string appData = Path.Combine(top, "Users", "Owner", "AppData", "Roaming");
            Directory.CreateDirectory(appData);
            string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // On Mono under Linux the application data folder follows XDG_CONFIG_HOME, so this
            // points the check at the folder just made.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            try
            {
                // Empty text is success; a failure comes back as text.
                Assert.Equal("", checker.CanIWriteToAppData());
                // Only AppData may remain under Owner, so the check must leave no folder beside
                // it.
                Assert.Single(Directory.GetDirectories(Path.Combine(top, "Users", "Owner")));
                Directory.Delete(appData);
                // A file now sits where the folder was, so writing there fails, and the message
                // must name IOException.
                File.WriteAllText(appData, "");
                Assert.Contains("IOException", checker.CanIWriteToAppData());
            }
            finally
            {
                // The variable is restored, even to null, so later tests do not use the deleted
                // tree.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
                Directory.Delete(top, true);
            }
        }

        [Fact]
        public void CanIWriteToAllUsersPassesForAnAdministrator()
        {
            // This passes because the tests run as root.
            Assert.Equal("", checker.CanIWriteToAllUsers());
        }

        [Fact]
        public void IsMSIVerOKWantsVersion3dot1OrLater()
        {
            // The file sits at the root of the file system, which needs the root account; the
            // check is expected to read its file version.
            const string msi = "/msi.dll";
            try
            {
                WithFileVersion(msi, "3.1.4000.2435");
                // 3.1 is the lowest version expected to pass with empty text.
                Assert.Equal("", checker.IsMSIVerOK());
                WithFileVersion(msi, "4.5.6001.22159");
                Assert.Equal("", checker.IsMSIVerOK());
                WithFileVersion(msi, "2.0.2600.2");
                // A version below 3.1 comes back as the version itself, after nine spaces.
                Assert.Equal("         2.0.2600.2", checker.IsMSIVerOK());
            }
            finally
            {
                File.Delete(msi);
            }
            // With the file gone, the check returns its own message instead of a version.
            Assert.Equal("MSI Version is not Compatible.", checker.IsMSIVerOK());
        }

        private static void WithFileVersion(string path, string version)
        {
            var options = new CompilerParameters { OutputAssembly = path };
            // A source holding only an AssemblyFileVersion attribute compiles to an assembly at
            // path whose file version is that string.
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options, "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")]");
            // A compile error fails the test here, rather than showing up later as a wrong
            // version.
            Assert.Empty(built.Errors);
        }
    }
}
