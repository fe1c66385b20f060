/*
 * Contract for triggering a query send; internal, having no access modifier.
 */
namespace IAMQueryManager.Interfaces
{
    interface IQuerySender
    {
        void SendQuery();  
    }
}
