// Stand-in for the FDT 2.0 common components (Fdt.Communication): the message data contracts and their attribute.
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication
{
    [DataContract]
    public class AbortMessage
    {
    }

    [DataContract]
    public class ConnectRequest
    {
    }

    [DataContract]
    public class ConnectResponse
    {
        public Guid CommunicationReference { get; set; }
    }

    [DataContract]
    public class DisconnectRequest
    {
    }

    [DataContract]
    public class DisconnectResponse
    {
    }

    [DataContract]
    public class SubscribeRequest
    {
    }

    [DataContract]
    public class SubscribeResponse
    {
    }

    [DataContract]
    public class TransactionRequest
    {
    }

    [DataContract]
    public class TransactionResponse
    {
    }

    [DataContract]
    public class UnsubscribeRequest
    {
    }

    [DataContract]
    public class UnsubscribeResponse
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class CommunicationTypeAttribute : Attribute
    {
        public Type AbortMessageType { get; set; }

        public Type ConnectRequestType { get; set; }

        public Type ConnectResponseType { get; set; }

        public Type DisconnectRequestType { get; set; }

        public Type DisconnectResponseType { get; set; }

        public Type SubscribeRequestType { get; set; }

        public Type SubscribeResponseType { get; set; }

        public Type TransactionRequestType { get; set; }

        public Type TransactionResponseType { get; set; }

        public Type UnsubscribeRequestType { get; set; }

        public Type UnsubscribeResponseType { get; set; }
    }
}
