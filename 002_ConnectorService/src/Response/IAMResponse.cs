/*
 * Builds the JSON response body for a finished provisioning request. GetResponse rejects null
 * inputs and passes the request's Request string through ConvertBase64ToString. It deserializes
 * that string into a ProvisioningConnectorRequest and hands it, with the request data and the
 * script result, to GetRequestResponse. That method fills a PowershellDataResponse with
 * identifiers from the first request attribute, success or failure fields from the operation
 * status, search lists for SEARCH and login details for LOGIN. It then serializes the result with
 * Json.NET.
 */
using System;
using System.Collections.Concurrent;
using ConnectorService.Interfaces;
using ConnectorService.Entities;
using System.Linq;
using ConnectorService.Exceptions;
using IAMRequestParseCmdlet.V4;
using Newtonsoft.Json;
using IAMRequestParseCmdlet.V4.Response;
using System.Collections.Generic;
using System.Text;
using IAMCommonLibrary;

namespace ConnectorService.Response
{
    public class IAMResponse : IIAMResponse
    {
        public string GetResponse(PowershellRequestData requestData, ProvisioningResponse provisioningResponse)
        {
            if (requestData == null)
            {
                throw new ArgumentNullException("requestData can not be null");
            }

            if (provisioningResponse == null)
            {
                throw new ArgumentNullException("provisioningResponse can not be null");
            }
            // The decoded request is used only for the first attribute's identity, type and
            // managed system id. A body of "null" yields a null mapper, which leaves those
            // response fields null.
            var connectorObjectMapper = JsonConvert.DeserializeObject<ProvisioningConnectorRequest>(requestData.Request.ConvertBase64ToString());
            return GetRequestResponse(requestData, provisioningResponse, connectorObjectMapper);
        }

        private string GetReturnData(ProvisioningResponse provisioningResponse, UserConnectorObject connectorObjectMapper)
        {
            if (provisioningResponse.OperationStatus == ProvisioningResponse.StatusCodeType.success)
            { return provisioningResponse.Message; }

            return String.Empty;
        }

        private string GetRequestResponse(PowershellRequestData powershellRequestData,
                                          ProvisioningResponse provisioningResponse,
                                          ProvisioningConnectorRequest connectorObjectMapper)
        {            
            PowershellDataResponse resp = new PowershellDataResponse();
            
            resp.parentAuditLogId = powershellRequestData.ParentAuditLogId;
            // Each field repeats FirstOrDefault, so an empty attribute list leaves identity,
            // objectType and managedSystemId null rather than throwing.
            resp.identity = connectorObjectMapper?.attributes.FirstOrDefault()?.identityValue;
            resp.objectType = connectorObjectMapper?.attributes.FirstOrDefault()?.type.ToString();
            resp.managedSystemId = connectorObjectMapper?.attributes.FirstOrDefault()?.metaData?.managedSystemId;
            resp.applicationId = Common.ConnectorApplication.GetApplicationID();

            // Any status other than success is reported as a failure with a fixed error code. The
            // error text is the joined non-blank error messages.
            if (provisioningResponse.OperationStatus == ProvisioningResponse.StatusCodeType.success)
            {
                resp.success = true;
                resp.status = PowershellResponseStatus.Success;
                // For SEARCH, the result goes to groupList only when RequestClass names the group
                // search request, and to userList otherwise. The as cast leaves the list null when
                // ReturnData holds some other type.
                if (string.Equals(powershellRequestData.Operation, "SEARCH", System.StringComparison.OrdinalIgnoreCase))
                {
                    if (string.Equals(powershellRequestData.RequestClass, 
                                      "SearchGroupProvisioningConnectorRequest", 
                                      System.StringComparison.CurrentCultureIgnoreCase))
                        resp.groupList = provisioningResponse.ReturnData as IAMSearchResponse;
                    else
                        resp.userList = provisioningResponse.ReturnData as IAMSearchResponse;
                }
            }
            else
            {
                resp.failure = true;
                resp.status = PowershellResponseStatus.Failure;
                resp.errorCode = PowershellResponseErrorCode.Change_Operation_Failed;
                resp.errorText = GetMessageStringFromList(provisioningResponse.ErrorMessage);
            }
            // Login details are copied whatever the operation status was, but only when ReturnData
            // is a PowershellLoginOperationResponse.
            if (string.Equals(powershellRequestData.Operation, "LOGIN", System.StringComparison.OrdinalIgnoreCase))
            {
                if (provisioningResponse.ReturnData is PowershellLoginOperationResponse loginResponse)
                {
                    resp.passwordExpirationDate = loginResponse.passwordExpirationDate;
                    resp.daysToExpiration = loginResponse.daysToExpiration;
                    resp.passwordChangeNeeded = loginResponse.passwordChangeNeeded;
                    resp.accountEnabled = loginResponse.accountEnabled;
                    resp.accountFound = loginResponse.accountFound;
                    resp.communicationException = loginResponse.communicationException;
                    // THROW_FAIL turns an otherwise successful login into a failure. errorText is
                    // not set here, so it stays empty when the status itself was success.
                    if (loginResponse.THROW_FAIL)
                    {
                        resp.success = false;
                        resp.failure = true;
                        resp.status = PowershellResponseStatus.Failure;
                        resp.errorCode = PowershellResponseErrorCode.Change_Operation_Failed;
                    }
                }
            }
            return JsonConvert.SerializeObject(resp);
        }

        /// <summary>
        /// Like the OperationProcessor helper but without return data: each non-blank item is
        /// followed by a line break. Null or empty input gives an empty string.
        /// </summary>
        public static string GetMessageStringFromList(IEnumerable<string> listOfMessages)
        {
            if (listOfMessages == null || listOfMessages.Count() == 0)
            { return String.Empty; }
            StringBuilder builder = new StringBuilder();
            foreach (var item in listOfMessages)
            {
                if (!String.IsNullOrWhiteSpace(item))
                    builder.AppendLine(item);
            }
            return builder.ToString();
        }
    }
}
