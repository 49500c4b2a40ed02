/*
 * Supplies a base Razor page model with connection settings, status messages, JSON replies and
 * audit logging. The constructor records the page's DataID, chooses the database kind from
 * QXConfig and reads the DefaultConnection string. Status text and the processed flag are TempData
 * properties, and the message helpers only overwrite StatusMessage. Every log method reads the
 * signed-in user's name and NameIdentifier claim, clips the data code to 50 characters and hands a
 * LogData to UserLogbook.AddLogAsync, so UserLogbook.PrepareLogBook must have run first.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using QXLib;
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace QXWebLib {
    public class BasePageModel : PageModel {
        /// <summary>
        /// Starts from DefaultConnection; BasePageModelEx replaces it with the DBConnection string.
        /// </summary>
        public string DBConnectionString = "";
        public readonly IConfiguration Configuration;
        public readonly ASPNetDBType ASPNetAppDBType = ASPNetDBType.SQLServer;
        public string AfterDecimal { get; set; }
        /// <summary>
        /// Resource identifier stamped on every log entry this page writes.
        /// </summary>
        public string DataID { get; set; }

        /// <summary>
        /// TempData keeps this flag across a redirect to the next request.
        /// </summary>
        [TempData]
        public bool Processed { get; set; }
        [TempData]
        public string StatusMessage { get; set; }

        public BasePageModel(string dataID, 
                            IConfiguration configuration                    
                            )
        {
            DataID              = dataID;
            Configuration       = configuration;
            // The comparison ignores case, so "sqlserver" selects SQLServer, while any other
            // value, even null, selects SQLite.
            if (string.Compare(QXConfig.GetConfigValue("ASPNetDBType"), "SQLServer", true) == 0)
                ASPNetAppDBType = ASPNetDBType.SQLServer;
            else
                ASPNetAppDBType = ASPNetDBType.SQLite;

            DBConnectionString  = Configuration.GetConnectionString("DefaultConnection");
            StatusMessage = "";
            ProcessFlag(false);
            // AfterDecimal defaults to the string "2".
            AfterDecimal        = "2";
        }
        /// <summary>
        /// Set processed = true /false
        /// </summary>
        /// <param name="process"></param>
        public void ProcessFlag(bool process) {
            Processed = process;
        }
        /// <summary>
        /// clear status message
        /// </summary>
        public void ClearStatusMessage() {
            StatusMessage = "";
        }
        /// <summary>
        /// set status message
        /// </summary>
        /// <param name="text"></param>
        public void SetStatusMessage(string text) {
            StatusMessage = text;
        }
        /// <summary>
        /// set error message
        /// </summary>
        /// <param name="text"></param>
        public void SetErrorMessage(string text) {
            // Prefixes the text, so "not found" is shown as "Error not found".
            StatusMessage = "Error " + text;
        }

        /// <summary>
        /// return fail message
        /// </summary>
        /// <returns></returns>
        public JsonResult GetFailResult(string info = null) {
            // Serialises as {status: "Fail", info: ...}, with info null when no text is given.
            return new JsonResult(new { status = "Fail", info = info });
        }

        /// <summary>
        /// return json ok 
        /// </summary>
        /// <returns></returns>
        public JsonResult GetOKResult() {
            // Serialises as {status: "Ok"} with no info field.
            return new JsonResult(new { status = "Ok" });
        }

        /// <summary>
        /// add log
        /// </summary>
        /// <returns></returns>
        public async Task AddCreateLog(string dataCode, string remark = null) {
            // The user name and the NameIdentifier claim come from the current request's user and
            // identify who did the work.
            var identity   = User.Identity.Name;
            var identityid = User.FindFirstValue(ClaimTypes.NameIdentifier);
            // A new record has no key yet, so DataKey is fixed at -1; a 60-character dataCode
            // keeps only its first 50 characters.
            await UserLogbook.AddLogAsync(new LogData() { DataID = DataID, DataCode = dataCode.Length <= 50 ? dataCode : dataCode.Substring(0, 50),
                                                        DataKey = -1, WorkType = "create", Remark = remark,
                                                        UserID = identityid, UserName = identity });
        }
        /// <summary>
        /// add log
        /// </summary>
        /// <returns></returns>
        public async Task AddUpdateLog(string dataCode, long dataKey, string remark = null) {
            var identity   = User.Identity.Name;
            var identityid = User.FindFirstValue(ClaimTypes.NameIdentifier);
            // Same as AddCreateLog, but with the caller's key and the work type "update".
            await UserLogbook.AddLogAsync(new LogData() {
                                                        DataID = DataID, DataCode = dataCode.Length <= 50 ? dataCode : dataCode.Substring(0, 50),
                                                        DataKey = dataKey, Remark = remark,
                                                        WorkType = "update",
                                                        UserID = identityid, UserName = identity });
        }

        /// <summary>
        /// add log
        /// </summary>
        /// <returns></returns>
        public async Task AddDeleteLog(string dataCode, long dataKey, string remark = null) {
            var identity   = User.Identity.Name;
            var identityid = User.FindFirstValue(ClaimTypes.NameIdentifier);
            // Records the work type "delete" with the key of the removed row.
            await UserLogbook.AddLogAsync(new LogData()
            {
                DataID = DataID,
                DataCode = dataCode.Length <= 50 ? dataCode : dataCode.Substring(0, 50),
                DataKey = dataKey, Remark = remark,
                WorkType = "delete",
                UserID = identityid, UserName = identity
            });
        }
        /// <summary>
        /// add log
        /// </summary>
        /// <returns></returns>
        public async Task AddCancelLog(string dataCode, long dataKey, string remark = null) {
            var identity   = User.Identity.Name;
            var identityid = User.FindFirstValue(ClaimTypes.NameIdentifier);
            // Records the work type "cancel" with the caller's key.
            await UserLogbook.AddLogAsync(new LogData() { DataID = DataID, DataCode = dataCode.Length <= 50 ? dataCode : dataCode.Substring(0, 50),
                                                        DataKey = dataKey, WorkType = "cancel", Remark = remark,
                                                        UserID = identityid, UserName = identity
            });
        }
        /// <summary>
        /// General form of the log helpers: the caller picks the work type text, which is stored as
        /// given.
        /// </summary>
        public async Task AddLog(string dataCode, long dataKey, string workType, string remark = null) {
            var identity   = User.Identity.Name;
            var identityid = User.FindFirstValue(ClaimTypes.NameIdentifier);
            // UserLogbook rolls back and swallows insert failures, so awaiting this does not throw
            // for them.
            await UserLogbook.AddLogAsync(new LogData() { DataID = DataID, DataCode = dataCode.Length <= 50 ? dataCode : dataCode.Substring(0, 50),
                                                        DataKey = dataKey, WorkType = workType, Remark = remark,
                                                        UserID = identityid, UserName = identity });
        }

    }
}
