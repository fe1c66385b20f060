namespace ConnectorDAL.Entity
{
    /// <summary>
    /// Request and target statuses; the values are the Ids of the Statuses table, which is filled in this order.
    /// </summary>
    public enum StatusTypes
    {
        Opened = 1,
        PartiallyExecuted = 2,
        Completed = 3,
        PartiallyCompleted = 4,
        Responded = 5,
        Waiting = 6,
        Finished = 7,
        Cancelled = 8
    }
}
