using System;
using System.Management;
using System.Net;

namespace App.Monitoring
{
    class SystemInfo
    {
        //CPU
        internal static string ManagementValue
        {
            get
            {
                String CPUId = "";
                ManagementClass cimobject = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = cimobject.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    CPUId = mo[StringDecryptor.Decode("JŢɯͤ")].ToString();
                }
                moc.Dispose();
                return CPUId;
            }
        }

        //Main Board
        internal static string EnabledWmiValue
        {
            get
            {
                String mbinfo = "";
                ManagementClass cimobject = new ManagementClass("Win32_BaseBoard");
                ManagementObjectCollection moc = cimobject.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    Boolean mbid = (Boolean)mo.Properties["HostingBoard"].Value;
                    if (mbid == true)
                    {
                        mbinfo = mo.Properties["SerialNumber"].Value.ToString();
                    }
                }
                moc.Dispose();
                return mbinfo;
            }
        }

        //Memory Capacity
        internal static string TotalWmiValue
        {
            get
            {
                ManagementClass cimobject = new ManagementClass("Win32_PhysicalMemory");
                ManagementObjectCollection moc = cimobject.GetInstances();
                double memoryCapacity = 0.0;
                foreach (ManagementObject mo in moc)
                {
                    if (mo.Properties["Capacity"].Value != null)
                    {
                        memoryCapacity += Convert.ToDouble(mo.Properties["Capacity"].Value.ToString());
                    }
                }
                moc.Dispose();
                return memoryCapacity.ToString(StringDecryptor.Decode("5ĪȠ̡Т"));
            }
        }

        //Ip Address
        internal static string[] IpAddresses
        {
            get
            {
                string name = Dns.GetHostName();
                IPHostEntry ipadrlist = Dns.GetHostEntry(name);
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
