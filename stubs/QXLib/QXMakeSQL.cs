// Stand-in for the outside library QXLib.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace QXLib {
    /// <summary>
    /// How a value goes into SQL: String as a text parameter, Definition as SQL text as it stands.
    /// </summary>
    public enum QXDBType {
        String,
        Definition
    }

    /// <summary>
    /// Gathers fields for one table and inserts them on its QXDB's connection and transaction.
    /// </summary>
    public class QXMakeSQL {
        private readonly QXDB db;
        private readonly string table;
        private readonly List<(string Field, object Value, QXDBType Type)> fields = new List<(string, object, QXDBType)>();

        public QXMakeSQL(QXDB db, string table) {
            this.db = db;
            this.table = table;
        }

        public void Add(string field, object value, QXDBType type) {
            fields.Add((field, value, type));
        }

        public async Task ExecInsertAsync() {
            using (var cmd = db.Connection.CreateCommand()) {
                cmd.Transaction = db.Transaction;
                var values = new List<string>();
                foreach (var f in fields) {
                    if (f.Type == QXDBType.Definition) {
                        values.Add(Convert.ToString(f.Value, CultureInfo.InvariantCulture));
                        continue;
                    }
                    var p = cmd.CreateParameter();
                    p.ParameterName = "@p" + values.Count;
                    p.Value = f.Value == null ? DBNull.Value : Convert.ToString(f.Value, CultureInfo.InvariantCulture);
                    cmd.Parameters.Add(p);
                    values.Add(p.ParameterName);
                }
                cmd.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", fields.ConvertAll(f => f.Field))
                                + ") VALUES (" + string.Join(", ", values) + ")";
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }
}
