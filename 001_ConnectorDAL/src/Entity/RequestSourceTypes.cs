namespace ConnectorDAL.Entity
{
    /// <summary>
    /// Where a stored request came from; the upper-cased names fill the RequestSourceTypes table.
    /// </summary>
    public enum RequestSourceTypes
    {
        IAM,
        Powershell
    }
}
