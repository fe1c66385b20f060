/*
 * Runs the request-parsing cmdlets on JSON text and checks the ADConnectorParams they emit.
 * ParseConvertToConnectorVariables chooses its handling from the operation field and throws
 * ArgumentException when that field is missing or unknown. The V4 cmdlets read identity fields,
 * metaData and a list of attributes with value lists. They spread these over AttributeMap, over
 * DictionaryMap for groups and managers, and over ExtensibleAttributeMap for the rest.
 */
using System.Management.Automation;
using IAMRequestParseCmdlet;
using IAMRequestParseCmdlet.Entities;
using IAMRequestParseCmdlet.V4;
using Xunit;

namespace Tests
{
    public class RequestParseCmdletTests
    {
        [Fact]
        public void ConvertToConnectorVariablesDispatchesOnOperation()
        {
            // objectIdentity becomes userIdentity, the Group attribute's attributeContainer list
            // becomes groupsMap from value to operationEnum, and the plain mail attribute lands in
            // ExtensibleAttributeMap.
            var json = "{\"operation\":\"add\",\"requestID\":\"r1\",\"objectIdentity\":\"jdoe\",\"extensibleObject\":{\"principalFieldName\":\"sAMAccountName\",\"attributes\":["
                + "{\"name\":\"Group\",\"attributeContainer\":{\"attributeList\":[{\"name\":\"g\",\"value\":\"Admins\",\"operationEnum\":\"add\"}]}},{\"name\":\"mail\",\"value\":\"j@x\"}]}}";
            var result = Cmdlets.Invoke<ParseConvertToConnectorVariables, ADConnectorParams>("Json", json);

            Assert.Equal("add", result.Function);
            Assert.Equal("jdoe", result.AttributeMap["userIdentity"]);
            Assert.Equal("j@x", result.ExtensibleAttributeMap["mail"][0]);
            Assert.Equal("add", result.DictionaryMap["groupsMap"]["Admins"]);
        }

        [Theory]
        [InlineData("{\"requestID\":\"r1\"}", "Could not found 'Operation' feild")]
        [InlineData("{\"operation\":\"bogus\"}", "Could not found method with 'bogus' name")]
        public void ConvertToConnectorVariablesRejectsMissingOrUnknownOperation(string json, string message)
        {
            // The cmdlet's ArgumentException surfaces as the inner exception of
            // CmdletInvocationException, and its message is compared verbatim.
            var ex = Assert.Throws<CmdletInvocationException>(() => Cmdlets.Create<ParseConvertToConnectorVariables>("Json", json).Invoke());
            Assert.IsType<System.ArgumentException>(ex.InnerException);
            Assert.Equal(message, ex.InnerException.Message);
        }

        [Fact]
        public void ConvertToConnectorVariablesV4MapsGroupsManagersAndExtensibleAttributes()
        {
            // metaData supplies requestID, url, login, password and its own OU attribute; the
            // top-level attributes carry Group, Managers and mail with value lists and upper-case
            // operations.
            var json = "{\"userId\":\"u1\",\"attributes\":[{\"identityName\":\"sAMAccountName\",\"identityValue\":\"jdoe\",\"type\":\"USER\",\"userPassword\":\"P@ss\","
                + "\"metaData\":{\"requestID\":\"r1\",\"url\":\"ldap://dc\",\"login\":\"admin\",\"password\":\"pw\",\"attributes\":[{\"name\":\"OU\",\"values\":[{\"value\":\"Staff\"}]}]},"
                + "\"attributes\":[{\"name\":\"Group\",\"values\":[{\"value\":\"Admins\",\"operation\":\"ADD\"}]},{\"name\":\"Managers\",\"values\":[{\"value\":\"boss\",\"operation\":\"REPLACE\"}]},"
                + "{\"name\":\"mail\",\"values\":[{\"value\":\"a@x\",\"operation\":\"ADD\"},{\"value\":\"b@x\",\"operation\":\"ADD\"}]}]}]}";
            var result = Cmdlets.Invoke<ParseConvertV4ToConnectorVariables, ADConnectorParams>("Json", json);

            Assert.Equal("r1", result.AttributeMap["requestID"]);
            Assert.Equal("Staff", result.AttributeMap["OU"]);
            Assert.Equal("USER", result.AttributeMap["extensibleObjectType"]);
            // returnData joins the attribute names with commas in the order given.
            Assert.Equal("Group,Managers,mail", result.AttributeMap["returnData"]);
            // Upper-case operations come out lower-case, ADD as add and REPLACE as replace.
            Assert.Equal("add", result.DictionaryMap["groupsMap"]["Admins"]);
            Assert.Equal("replace", result.DictionaryMap["managersMap"]["boss"]);
            // The two ADD values of mail are joined with a comma and a space into the first
            // element, with 1 as the second.
            Assert.Equal(new[] { "a@x, b@x", "1" }, result.ExtensibleAttributeMap["mail"]);
            // Group goes only into groupsMap and is kept out of the extensible attributes.
            Assert.False(result.ExtensibleAttributeMap.ContainsKey("Group"));
        }

        [Fact]
        public void ConvertToConnectorVariablesV4TakesValuesWithoutOperationAndEmptyValueLists()
        {
            var json = "{\"attributes\":[{\"identityName\":\"sAMAccountName\",\"identityValue\":\"jdoe\",\"type\":\"USER\",\"metaData\":{\"requestID\":\"r1\",\"attributes\":[]},"
                + "\"attributes\":[{\"name\":\"Group\",\"values\":[{\"value\":\"Admins\"}]},{\"name\":\"mail\",\"values\":[]}]}]}";
            var result = Cmdlets.Invoke<ParseConvertV4ToConnectorVariables, ADConnectorParams>("Json", json);

            // A value without an operation is mapped as nochange, and an empty value list gives an
            // empty string with 0 as the second element.
            Assert.Equal("nochange", result.DictionaryMap["groupsMap"]["Admins"]);
            Assert.Equal(new[] { "", "0" }, result.ExtensibleAttributeMap["mail"]);
        }

        [Fact]
        public void ConvertToSearchConnectorVariablesV4TakesQueryAndReturnData()
        {
            var json = "{\"identityName\":\"sAMAccountName\",\"metaData\":{\"requestID\":\"r2\",\"url\":\"ldap://dc\",\"login\":\"a\",\"password\":\"p\","
                + "\"attributes\":[{\"name\":\"searchQuery\",\"values\":[{\"value\":\"(cn=*)\"}]}]},\"attributes\":[{\"name\":\"mail\"},{\"name\":\"cn\"}]}";
            var result = Cmdlets.Invoke<ParseConvertV4ToSearchConnectorVariables, ADConnectorParams>("Json", json);

            // searchQuery comes from the metaData attributes, returnData lists the top-level
            // attribute names, and the metaData url is read back as hostUrl.
            Assert.Equal("(cn=*)", result.AttributeMap["searchQuery"]);
            Assert.Equal("mail,cn", result.AttributeMap["returnData"]);
            Assert.Equal("ldap://dc", result.AttributeMap["hostUrl"]);
        }
    }
}
