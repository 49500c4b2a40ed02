/*
 * Enumerates the two database kinds BasePageModel chooses between from configuration.
 */
namespace QXWebLib {
    public enum ASPNetDBType {
        SQLServer = 0,
        SQLite = 1
    }
}
