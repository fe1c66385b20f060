/*
 * An interface declaring no members; implementing it requires nothing.
 */
namespace IAMQueryManager.Interfaces
{
    public interface IQueryReceiver
    {
    }
}
