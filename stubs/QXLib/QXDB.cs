// Stand-in for the outside library QXLib.
using Microsoft.Data.Sqlite;
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace QXLib {
    /// <summary>
    /// One connection to SQL Server or SQLite and its transaction. The constructor only keeps its
    /// arguments; the connection opens in BeginTransaction.
    /// </summary>
    public class QXDB : IDisposable {
        private readonly string connectionString;
        private readonly QXDBServer server;
        internal DbConnection Connection;
        internal DbTransaction Transaction;

        public QXDB(string connectionString, QXDBServer server) {
            this.connectionString = connectionString;
            this.server = server;
        }

        public QXMakeSQL GetMakeSQL(string table) {
            return new QXMakeSQL(this, table);
        }

        public void BeginTransaction() {
            Connection = server == QXDBServer.SQLServer
                ? new SqlConnection(connectionString)
                : new SqliteConnection(connectionString);
            Connection.Open();
            Transaction = Connection.BeginTransaction();
        }

        public void Commit() {
            Transaction.Commit();
        }

        /// <summary>
        /// Undoes the open transaction; does nothing when none was begun.
        /// </summary>
        public void Rollback() {
            Transaction?.Rollback();
        }

        public void Dispose() {
            Transaction?.Dispose();
            Connection?.Dispose();
        }
    }
}
