// Stand-in for Windows Management Instrumentation (System.Management), which Mono does not implement.
// It is not WMI: it serves the instances that a text file describes, named by the environment
// variable WMI_DATA. A line "[ClassName]" starts an instance of that class; each "Property=Value"
// line under it sets a property, as the string that WMI would give; blank lines are skipped.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class SelectQuery
    {
        public SelectQuery(string className)
        {
            ClassName = className;
        }

        internal string ClassName { get; }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery query;

        public ManagementObjectSearcher(SelectQuery query)
        {
            this.query = query;
        }

        // The instances of the query's class in the host's data, in their order, read anew on each call.
        public List<ManagementObject> Get()
        {
            string path = Environment.GetEnvironmentVariable("WMI_DATA")
                ?? throw new InvalidOperationException("WMI_DATA does not name the host's WMI data file.");
            var found = new List<ManagementObject>();
            ManagementObject current = null;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                int split = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string className = line.Substring(1, line.Length - 2);
                    current = string.Equals(className, query.ClassName, StringComparison.OrdinalIgnoreCase) ? new ManagementObject() : null;
                    if (current != null)
                    {
                        found.Add(current);
                    }
                }
                else if (current != null && split > 0)
                {
                    current.Properties[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return found;
        }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // A property that the data does not give throws, as WMI does for a property that the class lacks.
        public object this[string propertyName] => Properties[propertyName];
    }
}
