using ConnectorDAL.Repositories;

namespace ConnectorDAL
{
    public class DatabaseManager
    {
        public IProvisioningTargetsRepository ProvisioningTargetsRepository { get; private set; }          

        public static ILogRepository CreateLogRepository(string dbConnection)
        {
            ILogRepository logRepository = new LogRepository(dbConnection);
            return logRepository;
        }

        public static IProvisioningTargetsRepository CreateProvisioningRepository(string dbConnection)
        {
            IProvisioningTargetsRepository provisioningTargetsRepository = new ProvisioningTargetsRepository(dbConnection);
            return provisioningTargetsRepository;
        }

        public DatabaseManager()
        {
        }
    }
}
