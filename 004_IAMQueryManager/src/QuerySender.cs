/*
 * Forwards SendQuery to the injected ISender's SendRequest; the constructor rejects a null sender
 * with ArgumentException.
 */
using IAMQueryManager.Interfaces;
using System;

namespace IAMQueryManager
{
    public class QuerySender : IQuerySender
    {
        private ISender _sender;

        public QuerySender( ISender sender )
        {
            _sender = sender ?? throw new ArgumentException("Sender can not be null for ctor: IAMQueryManager.QuerySender");
        }

        public void SendQuery()
        {
            _sender.SendRequest();
        }
    }
}
