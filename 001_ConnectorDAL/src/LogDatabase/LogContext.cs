/*
 * A DBContext over the log database, whose tables LogDBGenerator creates.
 */
namespace ConnectorDAL.LogDatabase
{
    public class LogContext : DBContext
    {
        public LogContext(string connectionString) : base(connectionString, new LogDBGenerator())
        {
        }
    }
}
