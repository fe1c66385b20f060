/*
 * Defines plain data shapes for search results and login outcomes. A search response is a list of
 * identities, each carrying named attributes whose values pair a string with an operation name.
 * Constructors pre-fill the lists so new objects can take items at once, set each value's
 * operation to the text of NO_CHANGE, and mark a login response's account as enabled and found.
 */
using System;
using System.Collections.Generic;

namespace IAMCommonLibrary
{
    public interface IResponseData
    {
        object GetResponseData();
    }

    public class ResponseData : IResponseData
    {

        public Object Response { get; set; }

        /// <summary>
        /// Returns the Response property as stored, which is null until it is set.
        /// </summary>
        public Object GetResponseData()
        {
            return this.Response;
        }
    }

    public class IAMSearchResponse : List<SearchData>
    {
    }


    public class SearchData
    {
        public SearchData()
        {
            this.attributes = new List<ConnectorAttribute>();
        }
        public string identityName { get; set; }
        public string identityValue { get; set; }
        public string originalIdentityValue { get; set; }
        public List<ConnectorAttribute> attributes { get; set; }

    }

    public class ConnectorAttribute
    {
        public ConnectorAttribute()
        {
            this.values = new List<StringOperationalConnectorValue>();
        }

        public string name { get; set; }
        public List<StringOperationalConnectorValue> values { get; set; }
        public bool isPrimaryKey { get; set; }
    }


    /// <summary>
    /// Enumeration for attribute operations.
    /// </summary>
    public enum AttributeOperationEnum
    {
        NO_CHANGE = 0, ADD = 1, REPLACE = 2, DELETE = 3
    }


    //##CONNECTOR ATTRIBUTE OBJECTS
    public class OperationalConnectorValue<T>
    {
        public OperationalConnectorValue()
        {
            // Stores the enum member's name rather than its number, so a new value's operation
            // reads "NO_CHANGE", not "0".
            this.operation = AttributeOperationEnum.NO_CHANGE.ToString();
        }

        public T value { get; set; }
        public string operation { get; set; }
    }

    public class StringOperationalConnectorValue : OperationalConnectorValue<string>
    {
    }


    public class PowershellLoginOperationResponse
    {
        public long? passwordExpirationDate { get; set; }
        public int? daysToExpiration { get; set; }
        public bool passwordChangeNeeded { get; set; }
        public bool accountEnabled { get; set; }
        public bool THROW_FAIL { get; set; }
        public bool communicationException { get; set; }
        public bool accountFound { get; set; }

        /// <summary>
        /// Only these two flags start true; the other flags stay false and the nullable expiration
        /// fields stay null until set.
        /// </summary>
        public PowershellLoginOperationResponse()
        {
            this.accountEnabled = true;
            this.accountFound = true;
        }


    }
}
