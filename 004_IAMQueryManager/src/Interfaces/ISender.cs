/*
 * Sender contract with a single parameterless call that sends a request.
 */
namespace IAMQueryManager.Interfaces
{
    public interface ISender
    {
        void SendRequest();
    }
}
