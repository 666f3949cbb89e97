// Stand-in for the Windows Service Control Manager (System.ServiceProcess.ServiceController), which
// Mono does not implement on Linux. The host's services are the Win32_Service instances of the
// WMI stand-in's data file (WMI_DATA), each with Name, DisplayName and State.
using System.Management;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }

    public class ServiceController
    {
        private string name;
        private ManagementObject service;

        // Set by service name or display name; read back, as on Windows, as the service's own name.
        public string ServiceName
        {
            get { return Service()["Name"].ToString(); }
            set { name = value; service = null; }
        }

        public string DisplayName
        {
            get { return Service()["DisplayName"].ToString(); }
        }

        public ServiceControllerStatus Status
        {
            get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), Service()["State"].ToString().Replace(" ", "")); }
        }

        // The service whose Name or DisplayName is the name set, looked up once, as on Windows, where
        // Status too stays as read until Refresh; none throws.
        private ManagementObject Service()
        {
            if (service != null)
            {
                return service;
            }
            foreach (ManagementObject candidate in new ManagementObjectSearcher(new SelectQuery("Win32_Service")).Get())
            {
                candidate.Properties.TryGetValue("Name", out string serviceName);
                candidate.Properties.TryGetValue("DisplayName", out string displayName);
                if (string.Equals(serviceName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(displayName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return service = candidate;
                }
            }
            throw new InvalidOperationException("Service " + name + " was not found on this computer.");
        }
    }
}
