/*
 * Declares a runnable unit with a read-only running flag.
 */
namespace ConnectorService.Interfaces
{
    public interface IWorker
    {
        bool IsRunning { get; }
        void Run();
    }
}
