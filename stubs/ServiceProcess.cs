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
        public string ServiceName { get; set; }

        // The state of the service whose Name or DisplayName is ServiceName; none throws, as on Windows.
        public ServiceControllerStatus Status
        {
            get
            {
                foreach (ManagementObject service in new ManagementObjectSearcher(new SelectQuery("Win32_Service")).Get())
                {
                    service.Properties.TryGetValue("Name", out string name);
                    service.Properties.TryGetValue("DisplayName", out string displayName);
                    if (string.Equals(name, ServiceName, StringComparison.OrdinalIgnoreCase) || string.Equals(displayName, ServiceName, StringComparison.OrdinalIgnoreCase))
                    {
                        return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), service["State"].ToString().Replace(" ", ""));
                    }
                }
                throw new InvalidOperationException("Service " + ServiceName + " was not found on this computer.");
            }
        }
    }
}
