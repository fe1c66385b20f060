namespace ConnectorService.Entities
{
    /// <summary>
    /// A connection test broadcast to all connectors.
    /// </summary>
    public class BroadcastRequest
    {
        public ManagedSystemReference managedSystem { get; set; }

        public class ManagedSystemReference
        {
            public string id { get; set; }
            public string connectorId { get; set; }
        }
    }
}
