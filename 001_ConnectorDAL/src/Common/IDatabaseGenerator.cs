/*
 * Contract for building a new database's tables, given its connection string.
 */
namespace ConnectorDAL.Common
{
    public interface IDatabaseGenerator
    {
        void GenerateDatabase(string connectionString);
    }
}
