/*
 * Compares each SystemInfo property with what the test reads itself from /proc/cpuinfo, the board
 * serial file, DNS and Environment, so it holds only on Linux. A missing serial file must give an
 * empty string.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using App.Monitoring;
using Xunit;

namespace App.Tests
{
    public class SystemInfoTests
    {
        [Fact]
        public void ReadsThisMachine()
        {
            string cpu = SystemInfo.Processor;
            Assert.NotEmpty(cpu);
            Assert.Contains(cpu, File.ReadAllText("/proc/cpuinfo"));
            string serial = "/sys/class/dmi/id/board_serial";
            Assert.Equal(File.Exists(serial) ? File.ReadAllText(serial).Trim() : "", SystemInfo.MainBoardSerial);
            Assert.NotEmpty(SystemInfo.MemoryCapacity);
            var resolved = Dns.GetHostEntry(Dns.GetHostName()).AddressList.Select(a => a.ToString());
            Assert.Equal(resolved, SystemInfo.IpAddresses);
            Assert.Equal(Environment.OSVersion.VersionString, SystemInfo.OsVersion);
        }
    }
}
