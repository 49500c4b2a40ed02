/*
 * Tests the user logbook against a shared-cache in-memory SQLite database. Each test instance
 * opens that database in its constructor and drops it in Dispose. Query runs raw SQL on the kept
 * connection and flattens each row into pipe-joined text, and MakeTable reuses Query to run the
 * table script. Page pairs PageModelTests' config and user, so logged rows carry P1, u1 and ann.
 */
using Microsoft.Data.Sqlite;
using QXLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace QXWebLib.Tests {
    /// <summary>
    /// Each test has its own in-memory SQLite log database, kept alive by one open connection.
    /// </summary>
    public class UserLogbookTests : IDisposable {
        /// <summary>
        /// The GUID makes each database name unique, so Cache=Shared lets the logbook's own
        /// connections reach this test's database and no other.
        /// </summary>
        private readonly string logDB = "Data Source=log" + Guid.NewGuid().ToString("N") + ";Mode=Memory;Cache=Shared";
        private readonly SqliteConnection keep;

        public UserLogbookTests() {
            keep = new SqliteConnection(logDB);
            // An in-memory database lives only while a connection to it is open, so this
            // connection stays open until Dispose.
            keep.Open();
            QXVar.DefaultDBServer = QXDBServer.SQLite;
            UserLogbook.PrepareLogBook(logDB, "Data Source=working.db");
        }

        public void Dispose() {
            keep.Dispose();
        }

        private List<string> Query(string sql) {
            var rows = new List<string>();
            using (var cmd = keep.CreateCommand()) {
                cmd.CommandText = sql;
                using (var reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        var fields = new object[reader.FieldCount];
                        reader.GetValues(fields);
                        // Fields are joined with |, and a NULL field becomes an empty string
                        // between the pipes.
                        rows.Add(string.Join("|", fields));
                    }
                }
            }
            return rows;
        }

        private void MakeTable() {
            // ExecuteReader also runs statements that return no rows, so Query can run the
            // creation script.
            Query(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Userlogbook.sql")));
        }

        private static BasePageModel Page() {
            return PageModelTests.WithUser(new BasePageModel("P1", PageModelTests.Config()));
        }

        [Fact]
        public async Task CreateLogWritesOneRow() {
            MakeTable();
            await Page().AddCreateLog(new string('c', 60), "note");
            // The 60-character code is stored as its first 50 characters, and a create entry given
            // no key gets DataKey -1.
            Assert.Equal(new[] { "P1|create|-1|" + new string('c', 50) + "|u1|ann|note" },
                         Query("SELECT DataID, WorkType, DataKey, DataCode, UserId, UserName, Remark FROM Userlogbook"));
        }

        [Fact]
        public async Task EachLogMethodWritesItsWorkTypeAndKey() {
            MakeTable();
            var page = Page();
            await page.AddUpdateLog("A", 1);
            await page.AddDeleteLog("A", 2);
            await page.AddCancelLog("A", 3);
            await page.AddLog("A", 4, "print");
            // rowid follows insertion order, so each WorkType and key appear in the order the
            // methods were called.
            Assert.Equal(new[] { "update|1", "delete|2", "cancel|3", "print|4" },
                         Query("SELECT WorkType, DataKey FROM Userlogbook ORDER BY rowid"));
        }

        [Fact]
        public async Task FailedWriteAndNullEntryReachNoPageAndWriteNothing() {
            // No table exists yet, so the write fails; the await completing without an exception
            // shows the failure never reaches the page, and sqlite_master stays empty.
            await Page().AddCreateLog("A");
            Assert.Empty(Query("SELECT name FROM sqlite_master"));
            MakeTable();
            // A null entry is ignored: the call throws nothing and writes no row.
            await UserLogbook.AddLogAsync(null);
            Assert.Empty(Query("SELECT * FROM Userlogbook"));
        }
    }
}
