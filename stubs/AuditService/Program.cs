// Stand-in for the identity-management server's audit web service, which can't be had here: a SOAP 1.1
// service over BasicHttpBinding with the one operation that IAMResponder calls, addLog. It keeps each
// audit log it receives, prints it and answers success with the id it gave the record.
// Usage: mono AuditService.exe http://127.0.0.1:PORT/audit
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using IAMResponder.IAMAuditService;

namespace AuditService
{
    [ServiceContract(Namespace = "urn:idm.lornetix.org/srvc/audit/service")]
    public interface AuditDataService
    {
        [OperationContract(Action = "", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        addLogResponse1 addLog(addLog1 request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class AuditLogStore : AuditDataService
    {
        private readonly List<IdmAuditLog> _logs = new List<IdmAuditLog>();

        public addLogResponse1 addLog(addLog1 request)
        {
            _logs.Add(request.arg0);
            string id = _logs.Count.ToString();
            Print(request.arg0, "log " + id + ":");
            return new addLogResponse1 { @return = new Response { status = ResponseStatus.success, responseValue = id } };
        }

        private static void Print(IdmAuditLog log, string indent)
        {
            Console.WriteLine($"{indent} action={log.action} result={log.result}");
            foreach (var record in log.customRecords ?? new IdmAuditLogCustom[0])
            {
                Console.WriteLine($"{indent}   {record.key}={record.value}");
            }
            foreach (var child in log.childLogs ?? new IdmAuditLog[0])
            {
                Print(child, "    child:");
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: AuditService.exe http://127.0.0.1:PORT/audit");
                return;
            }
            var host = new ServiceHost(new AuditLogStore(), new Uri(args[0]));
            host.AddServiceEndpoint(typeof(AuditDataService), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine("Audit service listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
