// A stand-in for WMI, which only Windows has: it holds the Win32_OperatingSystem class with one
// instance, whose Description is kept in the file named by WMI_STUB_FILE (else one in the temp folder).
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        public ManagementClass(string path)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        public IEnumerator GetEnumerator()
        {
            yield return new ManagementObject();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private static readonly string StoreFile = Environment.GetEnvironmentVariable("WMI_STUB_FILE")
            ?? Path.Combine(Path.GetTempPath(), "ChangePcDescription-wmi-stub.txt");

        public ManagementObject()
        {
            Properties["Description"] = new PropertyData { Value = File.Exists(StoreFile) ? File.ReadAllText(StoreFile) : "" };
        }

        public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>();

        // Throws when the file can't be written, as the real Put does when the write is refused.
        public void Put()
        {
            File.WriteAllText(StoreFile, Convert.ToString(Properties["Description"].Value));
        }
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }
}
