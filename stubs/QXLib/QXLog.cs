// Stand-in for the outside library QXLib.
using System;
using System.IO;

namespace QXLib {
    /// <summary>
    /// Appends error lines, each with its date, to qxerror.log in the current folder.
    /// </summary>
    public static class QXLog {
        public static void AddErrLog(string text) {
            File.AppendAllText("qxerror.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
        }
    }
}
