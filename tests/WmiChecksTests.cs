/*
 * Exercises the checks that read WMI classes and services, feeding them through Wmi.Holds, which
 * rewrites the data file between assertions. ManagementObjectSearcher.Get reads the file anew on
 * every call, so each new Holds takes effect at the check's next query. Values are written as the
 * strings WMI would return.
 */
using Xunit;

namespace InstallChecker.Tests
{
    // The checks that read the machine through WMI and the Service Control Manager, fed by the stand-ins' data file.
    public class WmiChecksTests
    {
        /// <summary>
        /// This is Win32_OperatingSystem.Name in the form WMI gives it: caption, Windows folder and
        /// boot partition, joined by |.
        /// </summary>
        private const string XpProfessional = "Microsoft Windows XP Professional|C:\\WINDOWS|\\Device\\Harddisk0\\Partition1";

        private readonly ACTPreInstallCheck checker = new ACTPreInstallCheck();

        private static void OperatingSystem(string name, string osType, string servicePack)
        {
            // Version stays 5.1.2600, so only name, OSType and service pack vary between calls.
            Wmi.Holds("[Win32_OperatingSystem]", "Name=" + name, "OSType=" + osType, "Version=5.1.2600", "ServicePackMajorVersion=" + servicePack);
        }

        [Fact]
        public void IsSuppotedOSWantsAListedNTName()
        {
            OperatingSystem(XpProfessional, "18", "2");
            Assert.True(checker.IsSuppotedOS());
            // IsSuppotedOS1 returns empty text where IsSuppotedOS returns true, and a description
            // otherwise.
            Assert.Equal("", checker.IsSuppotedOS1());

            OperatingSystem("Microsoft Windows XP Media Center Edition|C:\\WINDOWS|\\Device\\Harddisk0\\Partition1", "18", "2");
            Assert.False(checker.IsSuppotedOS());
            // The description starts with the caption, the part of Name before the first |, and
            // carries major version 5 from 5.1.2600.
            Assert.Equal("Microsoft Windows XP Media Center Edition osType=18 osMajorVer=5", checker.IsSuppotedOS1());

            OperatingSystem(XpProfessional, "16", "2");
            Assert.False(checker.IsSuppotedOS());
            // With OSType 16 instead of 18, the description has no major version.
            Assert.Equal("Microsoft Windows XP Professional osType=16 osMajorVer=", checker.IsSuppotedOS1());
        }

        [Fact]
        public void IsValidSPWantsAtLeastTheServicePackOfTheFamily()
        {
            OperatingSystem(XpProfessional, "18", "2");
            // Service pack 2 or later passes for this system; 1 fails.
            Assert.True(checker.IsValidSP());
            OperatingSystem(XpProfessional, "18", "3");
            Assert.True(checker.IsValidSP());
            OperatingSystem(XpProfessional, "18", "1");
            Assert.False(checker.IsValidSP());
        }

        [Fact]
        public void GetRAMTellsWhenMemoryIsShort()
        {
            // TotalVisibleMemorySize counts kilobytes: 262144 is 256 MB and is reported as short
            // (true), while 1048048 is about 1023 MB and is not.
            Wmi.Holds("[Win32_OperatingSystem]", "TotalVisibleMemorySize=262144");
            Assert.True(checker.GetRAM());
            Wmi.Holds("[Win32_OperatingSystem]", "TotalVisibleMemorySize=1048048");
            Assert.False(checker.GetRAM());
        }

        [Fact]
        public void TheFixedDisksNeedRoomAndAKnownFileSystem()
        {
            Wmi.Holds("[Win32_LogicalDisk]", "DriveType=3", "FileSystem=NTFS", "FreeSpace=21474836480",
                "[Win32_LogicalDisk]", "DriveType=2", "FileSystem=FAT", "FreeSpace=1024");
            // The fixed disk (DriveType 3) has 20 GiB free on NTFS; the removable one (2), with
            // 1024 bytes on FAT, does not make either check fail.
            Assert.True(checker.GetHDSpace());
            Assert.True(checker.IsNTFSorFAT32());

            Wmi.Holds("[Win32_LogicalDisk]", "DriveType=3", "FileSystem=FAT", "FreeSpace=400000000");
            // A fixed FAT disk with about 381 MiB free fails both checks.
            Assert.False(checker.GetHDSpace());
            Assert.False(checker.IsNTFSorFAT32());
        }

        [Fact]
        public void IsHDCompressedLooksAtLocalAndRemovableDisks()
        {
            Wmi.Holds("[Win32_LogicalDisk]", "DriveType=3", "Compressed=False", "[Win32_LogicalDisk]", "DriveType=4", "Compressed=True");
            // A compressed network drive (DriveType 4) is ignored, while a compressed removable
            // one (2) in the next data counts.
            Assert.False(checker.IsHDCompressed());
            Wmi.Holds("[Win32_LogicalDisk]", "DriveType=3", "Compressed=False", "[Win32_LogicalDisk]", "DriveType=2", "Compressed=True");
            Assert.True(checker.IsHDCompressed());
        }

        [Fact]
        public void GetDriversWantsTcpip()
        {
            Wmi.Holds("[Win32_SystemSystemDriver]", "PartComponent=\\\\HOST\\root\\cimv2:Win32_SystemDriver.Name=\"Tcpip\"");
            // Only the driver named in PartComponent differs between the two cases: Tcpip passes
            // and Beep errors.
            Assert.Null(checker.GetDrivers());
            Wmi.Holds("[Win32_SystemSystemDriver]", "PartComponent=\\\\HOST\\root\\cimv2:Win32_SystemDriver.Name=\"Beep\"");
            Assert.Equal("(ERROR) The Tcpip driver is not running", checker.GetDrivers());
        }

        [Fact]
        public void GetSystemUserLoggedOnWantsTheSystemAccount()
        {
            Wmi.Holds("[Win32_SystemAccount]", "Name=NETWORK SERVICE", "[Win32_SystemAccount]", "Name=SYSTEM");
            // SYSTEM need not be the first or only account; without it the check errors.
            Assert.Null(checker.GetSystemUserLoggedOn());
            Wmi.Holds("[Win32_SystemAccount]", "Name=NETWORK SERVICE");
            Assert.Equal("(ERROR) No SYSTEM user found", checker.GetSystemUserLoggedOn());
        }

        [Fact]
        public void GetServicesReportsAStoppedServiceOrARunningSqlInstance()
        {
            Wmi.Holds("[Win32_Service]", "Name=LanmanWorkstation", "DisplayName=Workstation", "State=Stopped",
                "[Win32_Service]", "Name=MSSQL$ACT7", "DisplayName=SQL Server (ACT7)", "State=Running");
            // Services are matched by display name as well, and the error names the display name
            // given.
            Assert.Equal("(ERROR) Workstation service stopped", checker.GetServices("Workstation"));
            Assert.Equal("(WARNING) MSSQL$ named instance is running: MSSQL$ACT7", checker.GetServices("MSSQL$ACT7"));
            // No instance matches Server, so ServiceController throws InvalidOperationException on
            // its first read, and the check is expected to turn that into null.
            Assert.Null(checker.GetServices("Server"));

            Wmi.Holds("[Win32_Service]", "Name=LanmanWorkstation", "DisplayName=Workstation", "State=Running");
            // The same name now reads as running and gives no message, so the check must look the
            // service up again after Holds.
            Assert.Null(checker.GetServices("Workstation"));
        }
    }
}
