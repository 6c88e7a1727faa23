/*
 * Static properties read hardware and network facts through WMI classes and DNS, querying again on
 * every get with no caching. Processor and MainBoardSerial loop over all instances and keep the
 * last value that qualifies. MemoryCapacity sums the Capacity of the memory modules and formats
 * the total, IpAddresses resolves the local host name, and OsVersion reads the runtime
 * environment. Each ManagementObject is disposed inside its loop iteration.
 */
using System;
using System.Management;
using System.Net;

namespace App.Monitoring
{
    class SystemInfo
    {
        //CPU
        internal static string Processor
        {
            get
            {
                // Stays empty when WMI returns no processor instances.
                String CPUId = "";
                using (ManagementClass cimobject = new ManagementClass("Win32_Processor"))
                using (ManagementObjectCollection moc = cimobject.GetInstances())
                {
                    foreach (ManagementObject mo in moc)
                    {
                        using (mo)
                        {
                            // With several processors the last one wins; a null property value
                            // makes ToString throw NullReferenceException.
                            CPUId = mo[StringDecryptor.Decode("JŢɯͤ")].ToString();
                        }
                    }
                }
                return CPUId;
            }
        }

        //Main Board
        internal static string MainBoardSerial
        {
            get
            {
                String mbinfo = "";
                using (ManagementClass cimobject = new ManagementClass("Win32_BaseBoard"))
                using (ManagementObjectCollection moc = cimobject.GetInstances())
                {
                    foreach (ManagementObject mo in moc)
                    {
                        using (mo)
                        {
                            // The unboxing cast throws if HostingBoard has no value.
                            Boolean hostingBoard = (Boolean)mo.Properties["HostingBoard"].Value;
                            if (hostingBoard == true)
                            {
                                // Only a hosting board supplies the serial; Convert.ToString turns
                                // a null serial into an empty string.
                                mbinfo = Convert.ToString(mo.Properties["SerialNumber"].Value);
                            }
                        }
                    }
                }
                return mbinfo;
            }
        }

        //Memory Capacity
        internal static string MemoryCapacity
        {
            get
            {
                double memoryCapacity = 0.0;
                using (ManagementClass cimobject = new ManagementClass("Win32_PhysicalMemory"))
                using (ManagementObjectCollection moc = cimobject.GetInstances())
                {
                    foreach (ManagementObject mo in moc)
                    {
                        using (mo)
                        {
                            // Modules that report no Capacity are skipped rather than counted as
                            // zero.
                            if (mo.Properties["Capacity"].Value != null)
                            {
                                // Win32_PhysicalMemory reports Capacity in bytes, so two 8 GiB
                                // modules sum to 17179869184.
                                memoryCapacity += Convert.ToDouble(mo.Properties["Capacity"].Value.ToString());
                            }
                        }
                    }
                }
                return memoryCapacity.ToString(StringDecryptor.Decode("5ĪȠ̡Т"));
            }
        }

        //Ip Address
        internal static string[] IpAddresses
        {
            get
            {
                // DNS resolution can throw SocketException; the order of the returned strings
                // follows AddressList and may mix IPv4 and IPv6.
                IPHostEntry ipadrlist = Dns.GetHostEntry(Dns.GetHostName());
                string[] ipValue = new string[ipadrlist.AddressList.Length];
                for (int i = 0; i < ipadrlist.AddressList.Length; ++i)
                {
                    ipValue[i] = ipadrlist.AddressList[i].ToString();
                }
                return ipValue;
            }
        }

        //Operation System
        internal static string OsVersion
        {
            get
            {
                return System.Environment.OSVersion.VersionString;
            }
        }
    }
}
