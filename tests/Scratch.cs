using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

// The checks read the registry, environment variables and files that the tests share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstallChecker.Tests
{
    // A registry key made afresh for one test, and removed after it.
    sealed class ScratchKey : IDisposable
    {
        private readonly RegistryKey root;
        private readonly string path;

        public ScratchKey(RegistryKey root, string path)
        {
            this.root = root;
            this.path = path;
            root.DeleteSubKeyTree(path, false);
            Key = root.CreateSubKey(path);
        }

        public RegistryKey Key { get; }

        public void Dispose()
        {
            Key.Close();
            root.DeleteSubKeyTree(path, false);
        }
    }

    static class Wmi
    {
        // Points the WMI stand-in at a data file holding these lines.
        public static void Holds(params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), "installchecker-wmi.txt");
            File.WriteAllLines(file, lines);
            Environment.SetEnvironmentVariable("WMI_DATA", file);
        }
    }
}
