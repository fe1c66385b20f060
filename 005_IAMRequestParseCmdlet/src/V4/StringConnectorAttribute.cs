/*
 * Subclass of ConnectorAttribute adding no members; used as the attribute list element type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Management.Automation;

namespace IAMRequestParseCmdlet.V4
{
    public class StringConnectorAttribute : ConnectorAttribute
    {

    }
}
