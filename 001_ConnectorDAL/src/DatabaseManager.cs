/*
 * Factory entry point for the data layer: each static call builds a new repository bound to the
 * given connection string, with no caching or state shared between calls.
 */
using ConnectorDAL.Repositories;

namespace ConnectorDAL
{
    public class DatabaseManager
    {
        public IProvisioningTargetsRepository ProvisioningTargetsRepository { get; private set; }          

        public static ILogRepository CreateLogRepository(string dbConnection)
        {
            return new LogRepository(dbConnection);
        }

        public static IProvisioningTargetsRepository CreateProvisioningRepository(string dbConnection)
        {
            return new ProvisioningTargetsRepository(dbConnection);
        }

        public DatabaseManager()
        {
        }
    }
}
