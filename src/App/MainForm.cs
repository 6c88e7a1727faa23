/*
 * Shows this machine's processor, board serial, memory, addresses and OS in a top label, above a
 * graph of probe times. On load it plots every stored Elapsed value from Samples and then starts a
 * one-second timer. Each tick times a blocking web probe, adds the milliseconds to the graph and
 * inserts them as a new Samples row through the same _access. The label, graph and timer are built
 * in the constructor because OnLoad uses all three.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Monitoring;

namespace App
{
    public class MainForm : Form
    {
        private OleDbAccess _access = new OleDbAccess();
        private Label _info;
        private GraphControl _graph;
        private Timer _timer;
        private System.ComponentModel.IContainer components;

        public MainForm()
        {
            this.InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _info.Text = "CPU: " + SystemInfo.Processor
                + "\nMain board: " + SystemInfo.MainBoardSerial
                + "\nMemory: " + SystemInfo.MemoryCapacity
                + "\nIP: " + string.Join(", ", SystemInfo.IpAddresses)
                + "\nOS: " + SystemInfo.OsVersion;

            DataSet samples = new DataSet();
            _access.Excute("SELECT Elapsed FROM Samples", ref samples);
            if (samples.Tables[0].Rows.Count > 0)
                _graph.Update(samples.Tables[0].Rows, "Elapsed");
            // Started only after the stored history is drawn, so live values are appended after
            // it.
            _timer.Start();
        }

        private void Probe(object sender, EventArgs e)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // on a pool thread: under Mono the request completes through the caller's SynchronizationContext,
            // which this window's thread would block until the request times out
            Task.Run(new Action(WebProbe.BindURL)).Wait();
            // The time includes the hop to the pool thread and the wait, not only the request.
            float elapsed = watch.ElapsedMilliseconds;
            _graph.Update(elapsed);

            // Disposed after the insert, so the database file is released between ticks.
            using (OleDbConnection conn = _access.Connection)
            {
                OleDbCommand cmd = new OleDbCommand("INSERT INTO Samples (Elapsed) VALUES (?)", conn);
                cmd.Parameters.AddWithValue("Elapsed", elapsed);
                cmd.ExecuteNonQuery();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The graph is added before the label because docking is laid out from the last-added
        /// control. The label therefore takes the top 80 px and the graph fills the rest. The timer
        /// is owned by components, so Dispose stops it with the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._info = new Label();
            this._graph = new GraphControl();
            this._timer = new Timer(this.components);

            this._info.Dock = DockStyle.Top;
            this._info.Height = 80;
            this._graph.Dock = DockStyle.Fill;
            this._graph.BackColor = System.Drawing.Color.Black;
            this._graph.Unit = "ms";
            this._timer.Interval = 1000;
            this._timer.Tick += new EventHandler(this.Probe);

            this.ClientSize = new System.Drawing.Size(520, 200);
            this.Controls.Add(this._graph);
            this.Controls.Add(this._info);
            this.Text = "Monitoring";
        }
    }
}
