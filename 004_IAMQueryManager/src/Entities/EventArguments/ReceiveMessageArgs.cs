/*
 * Carries one received broker message to RequestReceived handlers, along with its operation name,
 * optional reply-to address, type id and correlation id. It keeps the IAck that produced it and
 * the delivery tag, so a handler confirms the message by calling Ack, which passes that tag back
 * to the receiver.
 */
using IAMQueryManager.Interfaces;
using System;

namespace IAMQueryManager.Entities.EventArguments
{
    public class ReceiveMessageArgs : EventArgs
    {
        private IAck _ack;

        public ReceiveMessageArgs( string message, string operation, IAck ack, ulong deliveryTag)
        {
            Message = message;
            Operation = operation;
            _ack = ack;
            DeliveryTag = deliveryTag;
        }

        public ReceiveMessageArgs(string message, string operation, string replyTo, IAck ack, ulong deliveryTag) :
            this(message, operation, ack, deliveryTag)
        {
            ReplyToUrl = replyTo;
        }

        public string Message { get; private set; }

        public string ReplyToUrl { get; private set; }

        public string Operation { get; private set; }

        public string TypeId { get; set; }

        public ulong DeliveryTag { get; private set; }

        public string CorrelationID { get; set; }

        public void Ack()
        {
            _ack.Ack(DeliveryTag);
        }
    }



}
