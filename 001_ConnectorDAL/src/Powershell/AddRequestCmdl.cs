/*
 * Implements a PowerShell cmdlet that stores one request together with its provisioning targets.
 * ProcessRecord checks the connection string and opens a provisioning repository. It resolves the
 * source and status enum values to their database rows, builds a Requests row from the parameters
 * and passes it with the targets to AddRequestData. The boolean result of that call goes to the
 * pipeline. Each failure is written as an ErrorRecord and then rethrown, so the cmdlet both
 * reports it and stops.
 */
using ConnectorDAL.Entity;
using ConnectorDAL.ProcessingDatabase.Models;
using ConnectorDAL.Repositories;
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace ConnectorDAL.Powershell
{
    [Cmdlet(VerbsCommon.Add, "Requests")]
    public class AddRequestCmdl : BaseCmdl
    {
        [Parameter(Mandatory = true, HelpMessage = "Unique request id")]
        public string RequestId { get; set; }

        [Parameter(Mandatory = true, HelpMessage = "Request status")]
        public StatusTypes Status { get; set; }

        [Parameter(Mandatory = true, HelpMessage = "Request time")]
        public DateTime RequestTime { get; set; }

        [Parameter(HelpMessage = "Response Address")]
        public string ResponseAddress { get; set; }       

        [Parameter(Mandatory = true, HelpMessage = "Provisioning targets related to request")]        
        public List<ProvisioningTargets> Targets { get; set; }

        /// <summary>
        /// Qualified as Entity.RequestSourceTypes because the imported ProcessingDatabase.Models
        /// namespace has a class with the same name.
        /// </summary>
        [Parameter(Mandatory = true, HelpMessage = "Request source")]
        public Entity.RequestSourceTypes SourceType { get; set; }

        protected override void ProcessRecord()
        {            
            if (string.IsNullOrEmpty(ConnectionString))
            {
                ArgumentException connectionstringException = new ArgumentException("The ConnectionString parametr is empty");                
                ErrorRecord r = new ErrorRecord(connectionstringException, string.Empty, ErrorCategory.InvalidArgument, null);
                WriteError(r);
                throw connectionstringException;
            }            

            try
            {                
                IProvisioningTargetsRepository reposirory = DatabaseManager.CreateProvisioningRepository(ConnectionString);
                // Upper-cased because ProcessingDBGenerator seeds RequestSourceTypes with
                // upper-case enum names, and GetSourceIdByName matches the text exactly.
                var source = SourceType.ToString().ToUpper();
                ProcessingDatabase.Models.RequestSourceTypes requestSource = reposirory.GetSourceIdByName(source);
                if (requestSource == null)
                {
                    throw new ArgumentException(string.Format("Unknown source '{0}'", source));
                }

                Statuses status = reposirory.GetStatusByName(Status);
                if (status == null)
                {
                    throw new ArgumentException(string.Format("Unknown Status '{0}'", Status));
                }

                Requests request = new Requests();
                request.RequestId = this.RequestId;                
                request.RequestTime = this.RequestTime;
                request.ResponseAddress = this.ResponseAddress;
                request.StatusId = status.Id;
                request.RequestSourceId = requestSource.Id;

                // Writes the bool that AddRequestData returns, which reflects the insert of the
                // request row; a failed target insert surfaces as an exception instead.
                WriteObject(reposirory.AddRequestData(request, Targets));
            }
            catch (Exception ex)
            {                
                // Also catches the unknown-source and unknown-status ArgumentExceptions thrown
                // above, so they are reported under InvalidOperation rather than InvalidArgument.
                ErrorRecord r = new ErrorRecord(ex, string.Empty, ErrorCategory.InvalidOperation, null);
                WriteError(r);
                throw ex;
            }
        }
    }
}
