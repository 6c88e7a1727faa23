/*
 * Opens a Jet OLE DB database file and runs SQL text against it, either as a non-query, into a
 * DataSet, or through a data reader. The first three Excute overloads each take a fresh connection
 * from the Connection property and dispose it when done, except when a reader is handed back,
 * which closes the connection itself when it is closed. The overloads in the region reuse a
 * caller's already open connection and never close it, so the caller owns its lifetime.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace App.Monitoring
{
	internal class OleDbAccess
	{
		/// <summary>
		/// The default database path is the application's base directory plus a fixed file name;
		/// ConnectionPath can replace it before any connection is made.
		/// </summary>
		private string _connpath=AppDomain.CurrentDomain.BaseDirectory+@"Data.dll";

		public OleDbAccess()
		{}

		internal string ConnectionPath
		{
			set	{_connpath=value;}
			get	{return _connpath;}
		}

		internal string ConnectionString
		{
            get
            {
                // The file check runs on every read, so a missing file fails with
                // FileNotFoundException before the provider is ever asked to open it.
                if (!File.Exists(ConnectionPath))  //确定该数据库文件是否存在
                    throw new FileNotFoundException(ConnectionPath+"*数据库不存在或遭删除！");
                else
					return @"Provider=Microsoft.JET.OLEDB.4.0;Data Source=" + ConnectionPath;
            }
		}

		internal OleDbConnection Connection
		{
            get
            {
				// Each read builds and opens a new connection, so callers must dispose whatever
				// they get here.
				OleDbConnection Conn=new OleDbConnection(ConnectionString);
				if(Conn.State==ConnectionState.Closed)//当连接是关闭状态时执行
				{
					try
					{
						Conn.Open();//打开数据库的连接
					}
					catch(Exception err)
					{
						throw err;//如果出现错误，则将这个错误信息发送到程序中去，让程序再去决定如何处理这个错误
					}
				}
				return Conn;
            }
		}

        //下面的方法名称存在的作用，主要是执行 Update insert commands ,无查询记录集功能
		internal void Excute(string SQLstring)
		{
			OleDbConnection thisDBConn=Connection;
			try
			{
				OleDbCommand cmd=new OleDbCommand(SQLstring,thisDBConn);
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch(OleDbException e)
				{
					throw e;
				}
			}
			finally//无论如何都要进行数据库的关闭操作
			{
				if(thisDBConn!=null)
					thisDBConn.Dispose();
			}
		}

		/// <summary>
		/// 执行一个给定的Sql语句，并采用离线DataSet保存相应的数据，以取得的输出用在进一步的离线操作
		/// </summary>
		/// <param name="SQLstring">Sql语句（一般为数据描述命令如select）</param>
		/// <param name="MyDataSet">保存结果的离线DataSet</param>
		internal void Excute(string SQLstring,ref DataSet MyDataSet)
		{
			OleDbConnection thisDBConn=Connection;
			try
			{
				OleDbDataAdapter mycmd=new OleDbDataAdapter(SQLstring,thisDBConn);
				try
				{
					mycmd.Fill(MyDataSet);
				}
				catch(OleDbException e)
				{
					throw e;
				}
			}
			finally//无论如何都要进行数据库的关闭操作
			{
				if(thisDBConn!=null)
					thisDBConn.Dispose();
			}
		}

		/// <summary>
		/// 执行一个给定的Sql语句（一般为数据描述命令），以OleDbDataReader返回执行的结果，适宜作单行读
		/// </summary>
		/// <param name="SQLstring">输入的Sql语句</param>
		/// <param name="MyDataReader">保存执行结果集的OleDbReader对象</param>
		internal void Excute(string SQLstring,ref OleDbDataReader MyDataReader)
		{
			OleDbConnection thisDBConn=Connection;
			try
			{

				OleDbCommand mycmd=new OleDbCommand(SQLstring,thisDBConn);
				try
				{
					// CloseConnection ties the connection to the reader; setting the local to null
					// keeps the finally block from disposing it while the caller is still reading.
					MyDataReader=mycmd.ExecuteReader(CommandBehavior.CloseConnection);
					thisDBConn=null;//关闭读取器时关闭连接
				}
				catch(OleDbException e)
				{
					throw e;
				}
			}
			finally
			{
				if(thisDBConn!=null)
					thisDBConn.Dispose();
			}
		}
		#region 在传参中传入已经连接好的数据库对象（用于数据库的批量操作，不必频繁的连接、断开数据库）
		/// <summary>
		/// 执行一个给定的Sql语句（一般为数据操作命令，无返回记录集）
		/// </summary>
		/// <param name="SQLstring">输入的 Sql 语句</param>
		/// <param name="thisDBConn">已经连接好的数据库对象</param>
		internal void Excute(string SQLstring,OleDbConnection thisDBConn)
		{
			OleDbCommand cmd=new OleDbCommand(SQLstring,thisDBConn);
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(OleDbException e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 执行一个给定的Sql语句，并采用离线DataSet保存相应的数据，以取得的输出用在进一步的离线操作
		/// </summary>
		/// <param name="SQLstring">输入的SQL语句</param>
		/// <param name="MyDataSet">保存结果的DataSet</param>
		/// <param name="thisDBConn">已经连接好的数据库对象</param>
		internal void Excute(string SQLstring,ref DataSet MyDataSet,OleDbConnection thisDBConn)
		{
			// Fill opens and closes the connection itself only if it was closed, so an open one
			// stays open after this call.
			OleDbDataAdapter mycmd=new OleDbDataAdapter(SQLstring,thisDBConn);
			try
			{
				mycmd.Fill(MyDataSet);
			}
			catch(OleDbException e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 执行一个给定的Sql语句（一般为数据描述命令），以OleDbDataReader返回执行的结果
		/// </summary>
		/// <param name="SQLstring">输入的Sql语句</param>
		/// <param name="MyDataReader">保存执行结果集的OleDbReader对象</param>
		/// <param name="thisDBConn">已经连接好的数据库对象</param>
		internal void Excute(string SQLstring,ref OleDbDataReader MyDataReader,OleDbConnection thisDBConn)
		{
			OleDbCommand mycmd=new OleDbCommand(SQLstring,thisDBConn);
			try
			{
				// Without CloseConnection, closing this reader leaves the caller's connection open
				// for the next batch statement.
				MyDataReader=mycmd.ExecuteReader();
			}
			catch(OleDbException e)
			{
				throw e;
			}
		}
		#endregion
	}
}
