/*
 * Exercises OleDbAccess with the System.Data.OleDb types compiled into the program, taken through
 * the AppExe alias rather than any framework types of the same names. Each test gets its own
 * temporary folder holding a copy of the shipped Data.dll, ConnectionPath points at that copy, and
 * Dispose deletes the folder. The tests cover statements, DataSet queries and readers, both on
 * connections Excute opens itself and on one the caller owns, plus failures.
 */
extern alias AppExe;
using System;
using System.Data;
using System.IO;
using System.Linq;
using Mono.Unix;
using Xunit;
using OleDbAccess = AppExe::App.Monitoring.OleDbAccess;
using OleDbDataReader = AppExe::System.Data.OleDb.OleDbDataReader;
using OleDbException = AppExe::System.Data.OleDb.OleDbException;

namespace App.Tests
{
    public class OleDbAccessTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder and
        /// database copy.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly OleDbAccess access = new OleDbAccess();

        public OleDbAccessTests()
        {
            Directory.CreateDirectory(folder);
            access.ConnectionPath = Path.Combine(folder, "Data.dll");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data.dll"), access.ConnectionPath);
        }

        public void Dispose() { Directory.Delete(folder, true); }

        /// <summary>
        /// Counts this process's file descriptors that link to the path, which shows whether the
        /// database file is still open. This relies on Linux's /proc.
        /// </summary>
        static int OpenFiles(string path)
        {
            return Directory.GetFiles("/proc/self/fd").Count(fd => UnixPath.TryReadLink(fd) == path);
        }

        [Fact]
        public void StatementQueryAndReaderRoundTripRowsAndTheReaderClosesItsConnection()
        {
            access.Excute("INSERT INTO Samples (Elapsed) VALUES (12.5)");
            var ds = new DataSet();
            access.Excute("SELECT Elapsed FROM Samples", ref ds);
            Assert.Equal(1, ds.Tables[0].Rows.Count);
            Assert.Equal(12.5, Convert.ToDouble(ds.Tables[0].Rows[0][0]));

            OleDbDataReader reader = null;
            access.Excute("SELECT Elapsed FROM Samples", ref reader);
            Assert.True(reader.Read());
            Assert.Equal(12.5, Convert.ToDouble(reader["Elapsed"]));
            // The file has one handle while the reader is open and none after Close, so closing
            // the reader releases the connection it was given.
            Assert.Equal(1, OpenFiles(access.ConnectionPath));
            reader.Close();
            Assert.Equal(0, OpenFiles(access.ConnectionPath));

            // A missing table surfaces as OleDbException rather than the underlying SQLite error
            // type.
            Assert.Throws<OleDbException>(() => access.Excute("SELECT Elapsed FROM Nothing", ref ds));
        }

        [Fact]
        public void ABatchRunsOnTheCallersOpenConnection()
        {
            var conn = access.Connection;
            access.Excute("INSERT INTO Samples (Elapsed) VALUES (1)", conn);
            access.Excute("INSERT INTO Samples (Elapsed) VALUES (2)", conn);
            var ds = new DataSet();
            access.Excute("SELECT Elapsed FROM Samples", ref ds, conn);
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            OleDbDataReader reader = null;
            access.Excute("SELECT Elapsed FROM Samples", ref reader, conn);
            Assert.True(reader.Read());
            reader.Close();
            // Excute leaves a caller's connection open, even after a reader on it is closed, so
            // the test disposes it itself.
            Assert.Equal(ConnectionState.Open, conn.State);
            conn.Dispose();
        }

        [Fact]
        public void AMissingFileThrowsFileNotFoundNamingThePath()
        {
            access.ConnectionPath = Path.Combine(folder, "Missing.dll");
            // Expects a FileNotFoundException naming the path, rather than the new empty database
            // that SQLite creates when it opens a missing file.
            var e = Assert.Throws<FileNotFoundException>(() => access.Excute("DELETE FROM Samples"));
            Assert.Contains(access.ConnectionPath, e.Message);
        }
    }
}
