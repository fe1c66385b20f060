/*
 * Row of the Log table; the database fills Id, and EventTypeId refers to EventTypes.Id.
 */
using System;

namespace ConnectorDAL.LogDatabase.Models
{
    public class Log
    {
        [Identity]
        public int Id { get; set; }
        public int EventTypeId { get; set; }
        public DateTime EventTime { get; set; }
        public string EventSource { get; set; }
        public string EventData { get; set; }
        public string RequestId { get; set; }
    }
}
