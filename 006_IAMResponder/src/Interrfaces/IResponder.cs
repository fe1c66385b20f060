/*
 * Defines a contract: implementers return a Response from Send and create an IDMLog.
 */
using System.Diagnostics.Eventing.Reader;
using System.Management.Automation;

namespace IAMResponder.Interrfaces
{
    public interface IResponder
    {
        Response Send();
        
        IDMLog CreateLog();
        
    }
}
