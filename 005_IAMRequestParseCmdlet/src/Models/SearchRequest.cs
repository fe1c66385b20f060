/*
 * Extends the base request with a search value, an optional query and a ReturnData choice.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Namespace = "", Name = "SearchRequest")]
	public class SearchRequest<T> : RequestType<T> where T : ExtensibleObject
	{
		protected string searchValue;
		
		protected string searchQuery;
		
    	/// <summary>
    	/// ReturnData is a value type, so an unset request defaults to identifier, its first
    	/// member, and that value is always serialized.
    	/// </summary>
    	protected ReturnData returnData;
	
  	    /// <summary>
  	    /// Order restarts at 0, but these members still follow the inherited ones. IsRequired
  	    /// rejects input that lacks searchValue.
  	    /// </summary>
  	    [DataMember(Name = "searchValue", Order = 0, IsRequired = true)]
        [XmlElement(ElementName="searchValue", Namespace="")]
		public string SearchValue
		{
			get { return searchValue; }
			set { searchValue = value; }
		}
		
        [DataMember(Name = "searchQuery", Order = 1)]
        [XmlElement(ElementName="searchQuery", Namespace="")]
		public string SearchQuery
		{
			get { return searchQuery; }
			set { searchQuery = value; }
		}
		
        [DataMember(Name = "returnData", Order = 2)]
        [XmlElement(ElementName="returnData", Namespace="")]
		public ReturnData ReturnData
		{
			get { return returnData; }
			set { returnData = value; }
		}
    }
}
