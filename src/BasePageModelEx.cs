/*
 * Extends BasePageModel with the record housekeeping shared by editable pages: last editor, last
 * edit time, and cancel and protect flags. The constructor switches DBConnectionString to the
 * DBConnection string and builds an AspNetUserAuthorization for the page's DataID, to be checked
 * with the injected authorization service. The flags are filled from a row read through
 * SetBasicInfo(ref reader), or set by Cancel, Protect and Clear. AddSaveBasicData writes them back
 * into an insert or update builder.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using QXLib;
using System;
using System.Data.SqlClient;
using System.Globalization;

namespace QXWebLib {
    public class BasePageModelEx : BasePageModel {

        public AspNetUserAuthorization UserAuthorization { get; set; }
        public readonly IAuthorizationService AuthorizationService;

        public string DataTableName { get; set; }
        public string DataName { get; set; }

        //general information
        public string LastEditor { get; set; }
        public string LastEditDate { get; set; }
        public bool IsCancel { get; set; }
        public bool IsProtect { get; set; }

        public BasePageModelEx(string dataID, 
                            IConfiguration configuration,
                            IAuthorizationService authorizationService
                            ) : base(dataID, configuration)
        {
            AuthorizationService    = authorizationService;
            // Overrides the DefaultConnection value set by the base constructor; pages of this
            // type use the DBConnection database.
            DBConnectionString      = Configuration.GetConnectionString("DBConnection");
            UserAuthorization       = new AspNetUserAuthorization() { DataID = dataID };
        }

        public void Cancel(bool isCancel = true) {
            IsCancel = isCancel;
        }

        public void Protect(bool isProtect = true) {
            IsProtect = isProtect;
        }

        public void Clear() {
            LastEditor = "";
            LastEditDate = "";
            IsCancel = false;
            IsProtect = false;
        }

        public void SetBasicInfo( ref SqlDataReader dbReader ) {
            LastEditor  = QXDBSQLRow.GetFieldValueString(ref dbReader, "lasteditor");
            LastEditDate = QXDBSQLRow.GetFieldValueDateTimeStr(ref dbReader, "lasteditdate");
            // Integer columns become bools, and any non-zero value counts as set.
            IsCancel = QXDBSQLRow.GetFieldValueInt(ref dbReader, "iscancel") != 0;
            IsProtect = QXDBSQLRow.GetFieldValueInt(ref dbReader, "isprotect") != 0;
        }

        public void SetBasicInfo() {
            LastEditor   = User.Identity.Name;
            // Uses the server's local clock and a day-month-year format with 24-hour time,
            // independent of the request culture.
            LastEditDate = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("en"));
        }

        public void AddSaveBasicData(ref QXMakeSQL m) {
            // A null builder adds nothing.
            if (m != null) {
                // Passed as QXDBType.Definition, unlike the String fields, and carries getdate(),
                // the SQL Server current-time function.
                m.Add("LastEditDate"    , "getdate()" , QXDBType.Definition);
                m.Add("LastEditor"      , User.Identity.Name, QXDBType.String);
                // Flags are written as 1 or 0 to match the integer columns that SetBasicInfo
                // reads.
                m.Add("IsCancel"        , IsCancel ? 1 : 0, QXDBType.String);
                m.Add("IsProtect"       , IsProtect ? 1 : 0, QXDBType.String);
            }
        }

    }
}
