/*
 * Sends one audit log tree to the service over a basic HTTP binding and wraps the outcome.
 * CreateLog must be called first to get the root log to fill. Send then builds that log and posts
 * it to the address given at construction.
 */
using IAMResponder.IAMAuditService;
using IAMResponder.Interrfaces;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace IAMResponder
{
    internal class Responder : IResponder
    {
        private Uri _uri;
        
        private IDMLog _log;

        public Responder(Uri uri)
        {
            _uri = uri;
        }

        /// <summary>
        /// Each call replaces the held root, so only the most recent log is sent.
        /// </summary>
        public IDMLog CreateLog() 
        {
            _log = new IDMLog();
            return _log;
        }

        public Response Send()
        {
            if (_log == null)
            {
                throw new InvalidOperationException("Log should be created before send (Responder class)");
            }

            Response result = null;

            var binding = new BasicHttpBinding();
            var endpointAddress = new EndpointAddress(_uri);

            using (var client = new AuditDataServiceClient(binding, endpointAddress))
            {
                try
                {
                    var request = _log.BuildLog();
                    var responce = client.addLog(request);
                    result = new Response(true, (ResponseStatus)responce.status, (int)responce.errorCode, responce.errorCodeSpecified, responce.errorText, responce.responseValue);
                } 
                catch (Exception ex)
                {                    
                    // Any exception, whether from building the log or from the call, aborts the
                    // channel and becomes a failed Response instead of propagating.
                    client.Abort();
                    result = new Response(false, ex);
                }
            }

            return result;
        }
    }
}
