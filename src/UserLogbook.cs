/*
 * Writes audit entries to a Userlogbook table through QXDB. PrepareLogBook must run before
 * AddLogAsync, because each call connects with the static LogDB string that it sets; WorkingDB is
 * stored alongside it. Each entry is inserted in its own transaction.
 */
using Microsoft.Extensions.Configuration;
using QXLib;
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace QXWebLib {
    public class UserLogbook {
        public static string LogDB { get; set; }
        public static string WorkingDB { get; set; }

        public static void PrepareLogBook(string dbConnectionString, string dbDefConnectionString) {
            LogDB = dbConnectionString;
            WorkingDB = dbDefConnectionString;
        }

        public static async Task AddLogAsync(LogData? logData) {
            // A null entry writes nothing.
            if(logData == null) {
                return;
            }
            LogData log             = logData.Value;

            using (QXDB qX = new QXDB(LogDB, QXVar.DefaultDBServer)) {
                try {
                    var q           = qX.GetMakeSQL("Userlogbook");
                    qX.BeginTransaction();
                    q.Add("DataID",     log.DataID      , QXDBType.String);
                    q.Add("WorkType",   log.WorkType    , QXDBType.String);
                    // The numeric key is passed with the String type, like the other fields.
                    q.Add("DataKey",    log.DataKey     , QXDBType.String);
                    q.Add("DataCode",   log.DataCode    , QXDBType.String);
                    q.Add("UserId",     log.UserID      , QXDBType.String);
                    q.Add("UserName",   log.UserName    , QXDBType.String);
                    q.Add("Remark",     log.Remark      , QXDBType.String);
                    await q.ExecInsertAsync();

                    qX.Commit();
                } catch(Exception) {
                    qX.Rollback();
                }
            }

        }
    }
}
