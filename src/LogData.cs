/*
 * Carries one audit entry from the page log helpers to UserLogbook.
 */
namespace QXWebLib {
    public struct LogData {
        public string DataID;
        public string WorkType;
        public long DataKey;
        public string DataCode;
        public string UserID;
        public string UserName;
        public string Remark;
    }
}
