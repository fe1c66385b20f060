/*
 * Gives SearchRequest over an ExtensibleObject payload a distinct data-contract name,
 * LookupRequest, and adds no members of its own.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    [DataContract(Namespace = "", Name = "LookupRequest")]
    public class LookupRequest<T> : SearchRequest<T> where T : ExtensibleObject
    {
    }
}
