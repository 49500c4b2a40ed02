// Stand-in for the outside library QXLib.
namespace QXLib {
    /// <summary>
    /// The database servers that QXDB talks to.
    /// </summary>
    public enum QXDBServer {
        SQLServer,
        SQLite
    }

    /// <summary>
    /// Settings shared by the whole process; a site sets them at start.
    /// </summary>
    public static class QXVar {
        public static QXDBServer DefaultDBServer { get; set; } = QXDBServer.SQLServer;
    }
}
