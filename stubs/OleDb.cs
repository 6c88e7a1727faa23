// Replacement of the OLE DB classes that OleDbAccess and the start call: Mono has no OLE DB and the
// Jet provider is a Windows host. It hands the work on to Mono.Data.Sqlite, with the connection
// string's Data Source as the SQLite file.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            var settings = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Only Data Source is read, and other keywords such as Provider are dropped, unlike
            // OLE DB, which picks its driver from Provider. A string without Data Source throws
            // ArgumentException from the builder's indexer.
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = (string)settings["Data Source"] }.ToString());
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    // Each run prepares its own SQLite statement and finalizes it when done, since SQLite keeps
    // a closed connection's file open until its last statement is finalized.
    public class OleDbCommand
    {
        private readonly string _cmdText;
        private readonly OleDbConnection _connection;
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            _cmdText = cmdText;
            _connection = connection;
        }

        public OleDbParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Create())
            {
                try { return cmd.ExecuteNonQuery(); }
                catch (SqliteException e) { throw new OleDbException(e); }
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = Create();
            try { return new OleDbDataReader(cmd.ExecuteReader(behavior), cmd); }
            catch (SqliteException e) { cmd.Dispose(); throw new OleDbException(e); }
        }

        private SqliteCommand Create()
        {
            var cmd = new SqliteCommand(_cmdText, _connection.Inner);
            foreach (object value in _parameters.Values)
                cmd.Parameters.Add(new SqliteParameter { Value = value });
            return cmd;
        }
    }

    // OLE DB parameters are positional (?): the names are not used.
    public class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        /// <summary>
        /// Returns nothing, while ADO.NET's AddWithValue returns the new OleDbParameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string _selectCommandText;
        private readonly OleDbConnection _selectConnection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            _selectCommandText = selectCommandText;
            _selectConnection = selectConnection;
        }

        public int Fill(DataSet dataSet)
        {
            using (var cmd = new SqliteCommand(_selectCommandText, _selectConnection.Inner))
            using (var adapter = new SqliteDataAdapter(cmd))
            {
                try { return adapter.Fill(dataSet); }
                catch (SqliteException e) { throw new OleDbException(e); }
            }
        }
    }

    /// <summary>
    /// Not disposable, unlike ADO.NET's data readers, so only Close releases its statement.
    /// </summary>
    public class OleDbDataReader
    {
        private readonly SqliteDataReader _inner;
        private readonly SqliteCommand _command;

        internal OleDbDataReader(SqliteDataReader inner, SqliteCommand command)
        {
            _inner = inner;
            _command = command;
        }

        public object this[string name]
        {
            get { return _inner[name]; }
        }

        public bool Read()
        {
            return _inner.Read();
        }

        public void Close()
        {
            _inner.Close();
            _command.Dispose();
        }
    }

    public class OleDbException : DbException
    {
        internal OleDbException(SqliteException inner) : base(inner.Message, inner)
        {
        }
    }
}
