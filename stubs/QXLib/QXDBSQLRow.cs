// Stand-in for the outside library QXLib.
using System;
using System.Data.SqlClient;
using System.Globalization;

namespace QXLib {
    /// <summary>
    /// Reads one column of the reader's current row; NULL gives "" or 0.
    /// </summary>
    public static class QXDBSQLRow {
        public static string GetFieldValueString(ref SqlDataReader reader, string field) {
            object value = reader[field];
            return value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date as "dd-MM-yyyy HH:mm:ss", the form that BasePageModelEx.SetBasicInfo() writes.
        /// </summary>
        public static string GetFieldValueDateTimeStr(ref SqlDataReader reader, string field) {
            object value = reader[field];
            return value == DBNull.Value ? "" : Convert.ToDateTime(value).ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static int GetFieldValueInt(ref SqlDataReader reader, string field) {
            object value = reader[field];
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }
    }
}
