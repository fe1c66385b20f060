namespace ConnectorService.Interfaces
{
    /// <summary>
    /// A log provider that also takes the debug log (written only when SaveDebugLogEnabled is set).
    /// </summary>
    public interface IDebugLogProvider : ILogProvider
    {
    }
}
