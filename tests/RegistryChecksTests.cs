/*
 * Exercises the registry-reading checks of ACTPreInstallCheck. Each test builds the keys and
 * values a check looks at, calls the check and asserts its result. Every key is made through
 * ScratchKey, which deletes any earlier copy first and removes the key again on disposal. So each
 * test starts from an empty key, and the assertions after a using block see the key gone. Numbers
 * are passed as int, which RegistryKey.SetValue stores as a DWORD value.
 */
using Microsoft.Win32;
using Xunit;

namespace InstallChecker.Tests
{
    public class RegistryChecksTests
    {
        private readonly ACTPreInstallCheck checker = new ACTPreInstallCheck();

        [Fact]
        public void CheckLanmanserverKeyTellsWhetherTheServerServiceKeyIsThere()
        {
            using (new ScratchKey(Registry.LocalMachine, @"SYSTEM\ControlSet001\Services\lanmanserver"))
            {
                Assert.True(checker.CheckLanmanserverKey());
            }
            // Once disposal removes the key, the check must report false.
            Assert.False(checker.CheckLanmanserverKey());
        }

        /// <summary>
        /// Family 6 at 500 reports an unsupported processor rather than a clock error. Family 15 at
        /// 500 reports the clock against 550. Family 15 without ~Mhz only warns. An ia64 identifier
        /// fails as non-x86 whatever its speed. An AMD64 identifier at 2400 passes like x86.
        /// </summary>
        [Theory]
        [InlineData("x86 Family 6 Model 8 Stepping 3", 2400, null)]
        [InlineData("AMD64 Family 15 Model 4 Stepping 10", 2400, null)]
        [InlineData("x86 Family 6 Model 8 Stepping 3", 500, "(ERROR) Unsupported microprocessor detected.")]
        [InlineData("x86 Family 15 Model 2 Stepping 9", 500, "(ERROR) Processor clock speed less than 550 Mhz:500")]
        [InlineData("x86 Family 15 Model 2 Stepping 9", null, "(WARNING) Unable to determine clock speed.")]
        [InlineData("ia64 Family 31 Model 1 Stepping 5", 1600, "(ERROR) This is not an x86 or compatible processor")]
        public void GetProcessorTypeAndSpeedJudgesTheFamilyAndClock(string identifier, object mhz, string expected)
        {
            using (var cpu = new ScratchKey(Registry.LocalMachine, @"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
            {
                cpu.Key.SetValue("Identifier", identifier);
                // Leaving ~Mhz unwritten covers the case where the speed cannot be read.
                if (mhz != null)
                {
                    cpu.Key.SetValue("~Mhz", mhz);
                }
                Assert.Equal(expected, checker.GetProcessorTypeAndSpeed());
            }
        }

        [Fact]
        public void ProcessorTypeRefusesAnUnlistedType()
        {
            // 15 is accepted and 5 is refused.
            Assert.True(checker.ProcessorType(15));
            Assert.False(checker.ProcessorType(5));
        }

        [Fact]
        public void GetDefaultPrinterWarnsOnlyWhenThePrinterKeyIsEmpty()
        {
            using (var printers = new ScratchKey(Registry.CurrentUser, @"Software\Microsoft\Windows NT\CurrentVersion\PrinterPorts"))
            {
                // An empty PrinterPorts key is the one state that warns.
                Assert.Equal("(WARNING) No default printer installed.", checker.GetDefaultPrinter());
                // Any value in the key counts as a printer; its data is not judged here.
                printers.Key.SetValue("Office Laser", "winspool,Ne00:,15,45");
                Assert.Null(checker.GetDefaultPrinter());
            }
            // With the key removed, the check stays silent rather than warning.
            Assert.Null(checker.GetDefaultPrinter());
        }

        [Fact]
        public void CheckMSSQLRegistryKeysWarnsOfAnotherInstanceKey()
        {
            using (var sql = new ScratchKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Microsoft SQL Server"))
            {
                sql.Key.CreateSubKey("80").Close();
                // A subkey named 80 alone is expected not to warn; adding 90 makes the check warn.
                Assert.Null(checker.CheckMSSQLRegistryKeys());
                sql.Key.CreateSubKey("90").Close();
                Assert.Equal("(WARNING) Another SQL instance key is in the registry.", checker.CheckMSSQLRegistryKeys());
            }
            Assert.Null(checker.CheckMSSQLRegistryKeys());
        }

        [Fact]
        public void GetMDACComparesMajorAndMinorVersion()
        {
            using (var mdac = new ScratchKey(Registry.LocalMachine, @"Software\Microsoft\DataAccess"))
            {
                mdac.Key.SetValue("Version", "2.81.1117.0");
                // 2.81 passes and 2.80 fails, so the comparison looks past the major version to
                // the minor one.
                Assert.True(checker.GetMDAC());
                mdac.Key.SetValue("Version", "2.80.1022.0");
                Assert.False(checker.GetMDAC());
            }
            // With no DataAccess key at all, the check still returns true.
            Assert.True(checker.GetMDAC());
        }

        [Fact]
        public void GetNetworkAdapterWarnsOfNoneOrMoreThanOneCard()
        {
            using (var cards = new ScratchKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\NetworkCards"))
            {
                cards.Key.CreateSubKey("1").Close();
                // One card subkey is the only count without a warning: two warn of more than one,
                // and a missing key warns of none.
                Assert.Null(checker.GetNetworkAdapter());
                cards.Key.CreateSubKey("2").Close();
                Assert.Equal("(WARNING) More than one network card installed.", checker.GetNetworkAdapter());
            }
            Assert.Equal("(WARNING) No network card installed.", checker.GetNetworkAdapter());
        }

        [Fact]
        public void GetDotNet2dot0VerWantsTheServicePackValue()
        {
            using (var policy = new ScratchKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\.NETFramework\policy\v2.0"))
            {
                Assert.False(checker.GetDotNet2dot0Ver());
                // Only the data 50727-50727 passes; the plain 50727 fails, as does having no
                // value.
                policy.Key.SetValue("50727", "50727-50727");
                Assert.True(checker.GetDotNet2dot0Ver());
                policy.Key.SetValue("50727", "50727");
                Assert.False(checker.GetDotNet2dot0Ver());
            }
        }

        [Fact]
        public void IsODBCinstalledWantsTheSqlServerDriver()
        {
            using (var drivers = new ScratchKey(Registry.LocalMachine, @"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers"))
            {
                Assert.Equal("(ERROR) The ODBC driver in not installed", checker.IsODBCinstalled());
                // A value named SQL Server in ODBC Drivers clears the error.
                drivers.Key.SetValue("SQL Server", "Installed");
                Assert.Null(checker.IsODBCinstalled());
            }
        }

        [Fact]
        public void CanIWriteToHKLM_HKCU_HKCRFailsWhenAKeyCannotBeOpened()
        {
            // Software under HKLM and HKCU is created and left in place, so only the CLSID key
            // changes, and its removal after the using block is what turns the result false.
            Registry.LocalMachine.CreateSubKey("Software").Close();
            Registry.CurrentUser.CreateSubKey("Software").Close();
            using (new ScratchKey(Registry.ClassesRoot, "CLSID"))
            {
                Assert.True(checker.CanIWriteToHKLM_HKCU_HKCR());
            }
            Assert.False(checker.CanIWriteToHKLM_HKCU_HKCR());
        }

        [Fact]
        public void IsSimpleFileSharingOffReadsForceGuest()
        {
            using (var lsa = new ScratchKey(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Lsa"))
            {
                Assert.False(checker.IsSimpleFileSharingOff());
                // forceguest 1 fails like having no value at all; only 0 passes.
                lsa.Key.SetValue("forceguest", 1);
                Assert.False(checker.IsSimpleFileSharingOff());
                lsa.Key.SetValue("forceguest", 0);
                Assert.True(checker.IsSimpleFileSharingOff());
            }
            // With the whole Lsa key gone, the check returns true.
            Assert.True(checker.IsSimpleFileSharingOff());
        }

        /// <summary>
        /// Only a command opening iexplore.exe, with Version 7 or later, passes. Version 6, another
        /// browser's command, or an unquoted command fails.
        /// </summary>
        [Theory]
        [InlineData("\"C:\\Program Files\\Internet Explorer\\iexplore.exe\" -nohome", "6.0.2900.2180", false)]
        [InlineData("\"C:\\Program Files\\Internet Explorer\\iexplore.exe\" -nohome", "7.0.5730.13", true)]
        [InlineData("\"C:\\Program Files\\Other Browser\\browser.exe\" -osint -url \"%1\"", "7.0.5730.13", false)]
        [InlineData("C:\\Program Files\\Other Browser\\browser.exe", "7.0.5730.13", false)]
        public void IsIETheDefaultBrowserWantsVersion7OrLater(string command, string version, bool expected)
        {
            using (var open = new ScratchKey(Registry.ClassesRoot, @"HTTP\shell\open\command"))
            using (var ie = new ScratchKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Internet Explorer"))
            {
                // The empty name sets the key's default value, which holds the open command.
                open.Key.SetValue("", command);
                ie.Key.SetValue("Version", version);
                Assert.Equal(expected, checker.IsIETheDefaultBrowser());
            }
        }
    }
}
