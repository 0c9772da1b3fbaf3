// Stand-in for System.Management (WMI), which is the Windows host's hardware inventory and does not work
// under Mono. It answers the hardware classes the registration check asks for from this machine's own
// files (board, disk, processor and system serial numbers, network adapters), and has no instances of
// anything else (no SQL Server service, no installed Windows products).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
        {
        }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            ClassName = path;
        }

        public string ClassName { get; private set; }
    }

    public class ObjectGetOptions
    {
    }

    public class PropertyData
    {
        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ManagementObject
    {
        private readonly List<PropertyData> _properties = new List<PropertyData>();

        public ManagementObject()
        {
        }

        internal ManagementObject(string name, string value)
        {
            // A missing or empty value leaves the object without that property, so reading it
            // throws ManagementException, whereas WMI keeps the property and returns null for it.
            if (!string.IsNullOrEmpty(value))
                _properties.Add(new PropertyData(name, value));
        }

        public IEnumerable<PropertyData> Properties
        {
            get { return _properties; }
        }

        public object this[string name]
        {
            get { return GetPropertyValue(name); }
        }

        public object GetPropertyValue(string name)
        {
            foreach (PropertyData property in _properties)
            {
                if (property.Name == name)
                    return property.Value;
            }
            throw new ManagementException("Not found");
        }

        public void Get()
        {
        }

        /// <summary>
        /// This always throws here, whereas WMI runs the named method on the object.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            throw new ManagementException("Not supported");
        }
    }

    public class ManagementClass : ManagementObject
    {
        private readonly string _className;

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            _className = path.ClassName;
        }

        public IEnumerable<ManagementObject> GetInstances()
        {
            return ManagementObjectSearcher.Instances(_className);
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string _className;

        public ManagementObjectSearcher(string query)
        {
            // Only the word after FROM is kept, and the selected properties and any WHERE clause
            // are ignored, so every instance of the class comes back, whereas WMI filters them by
            // the query; a query with no FROM gives no instances.
            _className = Regex.Match(query, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        public ManagementObjectSearcher(string scope, string query) : this(query)
        {
        }

        public IEnumerable<ManagementObject> Get()
        {
            return Instances(_className);
        }

        internal static IEnumerable<ManagementObject> Instances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_baseboard":
                    yield return new ManagementObject("SerialNumber", Read("/sys/class/dmi/id/board_serial"));
                    break;
                case "win32_bios":
                    yield return new ManagementObject("SerialNumber", Read("/sys/class/dmi/id/product_serial"));
                    break;
                case "win32_operatingsystem":
                    yield return new ManagementObject("SerialNumber", Read("/etc/machine-id"));
                    break;
                case "win32_processor":
                    yield return new ManagementObject("SerialNumber", Regex.Match(Read("/proc/cpuinfo"), @"^Serial\s*:\s*(\S+)", RegexOptions.Multiline).Groups[1].Value);
                    break;
                case "win32_diskdrive":
                    foreach (string disk in Entries("/sys/block"))
                        yield return new ManagementObject("SerialNumber", Read(disk + "/device/serial") + Read(disk + "/serial"));
                    break;
                case "win32_networkadapterconfiguration":
                    foreach (string adapter in Entries("/sys/class/net"))
                        yield return new ManagementObject("MACAddress", Read(adapter + "/address"));
                    break;
            }
        }

        private static string[] Entries(string folder)
        {
            return Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder) : new string[0];
        }

        private static string Read(string file)
        {
            try
            {
                return File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
