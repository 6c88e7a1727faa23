/*
 * Runs the real window against a LocalSite and pumps messages until the first timer tick has
 * probed the site. It then checks the machine label, that exactly one request was made, and that
 * one Samples row was added to the program's own database.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Monitoring;
using Xunit;

namespace App.Tests
{
    public class MainFormTests
    {
        static int Samples(OleDbAccess access)
        {
            var ds = new DataSet();
            access.Excute("SELECT Elapsed FROM Samples", ref ds);
            return ds.Tables[0].Rows.Count;
        }

        [Fact]
        public void TheWindowShowsTheMachineAndEachTickProbesAndStoresASample()
        {
            var access = new OleDbAccess();
            // the test host's BaseDirectory lacks the trailing separator that the program's has
            if (!File.Exists(access.ConnectionPath))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data.dll"), access.ConnectionPath);
            // Rows are counted first, so the test holds on a database that already has samples.
            int before = Samples(access);
            using (var site = new LocalSite())
            using (var form = new MainForm())
            {
                form.Show();
                var watch = Stopwatch.StartNew();
                // DoEvents lets the form's timer tick. Probe runs inside it and returns only after
                // its insert, so by the time a request is seen, the row already exists.
                while (site.Requests == 0 && watch.ElapsedMilliseconds < 5000)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.True(watch.ElapsedMilliseconds < 5000); // the tick's probe neither stalled nor timed out
                Assert.Contains(Environment.OSVersion.VersionString, form.Controls.OfType<Label>().Single().Text);
                Assert.Equal(1, site.Requests);
            }
            Assert.Equal(before + 1, Samples(access));
        }
    }
}
