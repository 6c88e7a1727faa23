// Stand-in for WMI (System.Management), a Windows host that Mono lacks: only the members that
// SystemInfo calls. It reads this machine's /proc and /sys instead of asking a WMI service.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass : ComponentModel.Component
    {
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            var list = new List<ManagementObject>();
            switch (_path)
            {
                case "Win32_Processor":
                    foreach (var cpu in Processors())
                    {
                        var mo = new ManagementObject();
                        mo.Properties.Add("Name", First(cpu, "model name", "Model", "Hardware", "CPU part"));
                        mo.Properties.Add("Manufacturer", First(cpu, "vendor_id", "CPU implementer"));
                        list.Add(mo);
                    }
                    break;
                case "Win32_BaseBoard":
                    var board = new ManagementObject();
                    board.Properties.Add("HostingBoard", true);
                    board.Properties.Add("SerialNumber", Read("/sys/class/dmi/id/board_serial"));
                    list.Add(board);
                    break;
                // Gives one instance built from MemTotal, the memory the kernel can use, where WMI
                // gives one instance per installed module.
                case "Win32_PhysicalMemory":
                    foreach (string line in File.ReadAllLines("/proc/meminfo"))
                    {
                        if (!line.StartsWith("MemTotal:")) continue;
                        var memory = new ManagementObject();
                        string kB = line.Substring(9).Trim().Split(' ')[0];
                        memory.Properties.Add("Capacity", ulong.Parse(kB) * 1024);
                        list.Add(memory);
                    }
                    break;
                // An unsupported class throws NotSupportedException here, where WMI reports an
                // unknown class with a ManagementException.
                default:
                    throw new NotSupportedException(_path);
            }
            return new ManagementObjectCollection(list);
        }

        // One set of /proc/cpuinfo's fields a physical processor; fields outside a processor's block
        // (as Arm's Hardware) go to the first.
        private static IEnumerable<Dictionary<string, string>> Processors()
        {
            var sockets = new Dictionary<string, Dictionary<string, string>>();
            var order = new List<Dictionary<string, string>>();
            foreach (string block in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = new Dictionary<string, string>();
                foreach (string line in block.Split('\n'))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0) fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                string id;
                if (!fields.TryGetValue("physical id", out id)) id = "0";
                Dictionary<string, string> socket;
                if (!sockets.TryGetValue(id, out socket))
                {
                    sockets[id] = socket = new Dictionary<string, string>();
                    order.Add(socket);
                }
                foreach (var field in fields)
                    if (!socket.ContainsKey(field.Key)) socket[field.Key] = field.Value;
            }
            return order;
        }

        private static string First(Dictionary<string, string> fields, params string[] names)
        {
            foreach (string name in names)
                if (fields.ContainsKey(name)) return fields[name];
            return "";
        }

        private static string Read(string path)
        {
            try { return File.ReadAllText(path).Trim(); }
            catch (IOException) { return ""; }
            catch (UnauthorizedAccessException) { return ""; }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            _items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public void Dispose()
        {
            _items.Clear();
        }
    }

    public class ManagementObject : ComponentModel.Component
    {
        private readonly PropertyDataCollection _properties = new PropertyDataCollection();

        /// <summary>
        /// A property that was never added throws KeyNotFoundException in this stub, where WMI
        /// throws ManagementException.
        /// </summary>
        public object this[string propertyName]
        {
            get { return _properties[propertyName].Value; }
        }

        public PropertyDataCollection Properties
        {
            get { return _properties; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> _items = new Dictionary<string, PropertyData>();

        public PropertyData this[string propertyName]
        {
            get { return _items[propertyName]; }
        }

        internal void Add(string name, object value)
        {
            _items[name] = new PropertyData(value);
        }
    }

    public class PropertyData
    {
        private readonly object _value;

        internal PropertyData(object value)
        {
            _value = value;
        }

        public object Value
        {
            get { return _value; }
        }
    }
}
