/*
 * Binds DBContext to the processing database and hands it ProcessingDBGenerator as its schema
 * builder.
 */
using System.Data.Common;
using System.Data.SqlServerCe;

namespace ConnectorDAL.ProcessingDatabase
{
    public class ProcessingContext : DBContext
    {
        public ProcessingContext(string connectionString) : base(connectionString, new ProcessingDBGenerator())
        {
            
        }
    }
}
