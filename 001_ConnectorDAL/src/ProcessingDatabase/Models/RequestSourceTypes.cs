/*
 * Maps a RequestSourceTypes row: an identity Id and the upper-case source name that
 * ProcessingDBGenerator seeds.
 */
using ConnectorDAL.LogDatabase.Models;

namespace ConnectorDAL.ProcessingDatabase.Models
{
    public class RequestSourceTypes
    {
        [Identity]
        public int Id { get; set; }
        
        public string RequestSourceName { get; set; }
    }
}
