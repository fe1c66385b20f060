/*
 * Row of the EventTypes table; the database fills Id.
 */
namespace ConnectorDAL.LogDatabase.Models
{
    public class EventTypes
    {
        [Identity]
        public int Id { get; set; }
        public string EventType { get; set; }
    }
}
