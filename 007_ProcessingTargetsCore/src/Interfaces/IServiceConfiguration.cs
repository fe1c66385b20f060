/*
 * Supplies the requested parallelism, which the bulk processor clamps into 1..100.
 */
namespace ProcessingTargetsCore.Interfaces
{
    public interface IServiceConfiguration
    {
        int GetWorkerThreadSettingCount();
    }
}
