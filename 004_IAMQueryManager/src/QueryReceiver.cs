/*
 * Holds an IReceiver for received messages; the receiver-taking constructor rejects null, while
 * the parameterless one leaves the field null.
 */
using IAMQueryManager.Entities.EventArguments;
using IAMQueryManager.Interfaces;
using System;

namespace IAMQueryManager
{
    public class QueryReceiver : IQueryReceiver
    {
        private IReceiver<ReceiveMessageArgs> _receiver;

        public QueryReceiver(IReceiver<ReceiveMessageArgs> receiver)
        {
            _receiver = receiver ?? throw new ArgumentNullException("receiver can not be null at IAMQueryManager.QueryReceiver ctor");
        }
        public QueryReceiver()
        {

        }
    }
}
