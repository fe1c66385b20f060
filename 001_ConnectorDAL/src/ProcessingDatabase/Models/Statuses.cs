/*
 * Maps a Statuses row: the identity Id and one StatusTypes enum name.
 */
namespace ConnectorDAL.ProcessingDatabase.Models
{
    public class Statuses
    {
        public int Id { get; set; }

        public string StatusName { get; set; }
    }
}
