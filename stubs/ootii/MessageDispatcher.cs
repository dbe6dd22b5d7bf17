// com.ootii.Messages, a message dispatcher that no registry serves: a small replacement. A message sent
// with SendMessage is delivered at once to every listener added for its type.
using System.Collections.Generic;

namespace com.ootii.Messages
{
    public interface IMessage
    {
        string Type { get; }
        object Data { get; }
    }

    public class Message : IMessage
    {
        public string Type { get; set; }
        public object Data { get; set; }
    }

    public delegate void MessageHandler(IMessage rMessage);

    public static class MessageDispatcher
    {
        private static readonly Dictionary<string, MessageHandler> listeners = new Dictionary<string, MessageHandler>();

        public static void AddListener(string rMessageType, MessageHandler rHandler)
        {
            MessageHandler handlers;
            listeners.TryGetValue(rMessageType, out handlers);
            listeners[rMessageType] = handlers + rHandler;
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            MessageHandler handlers;
            if (listeners.TryGetValue(rMessageType, out handlers)) listeners[rMessageType] = handlers - rHandler;
        }

        public static void SendMessage(string rType, object rData = null)
        {
            MessageHandler handlers;
            if (listeners.TryGetValue(rType, out handlers) && handlers != null) handlers(new Message { Type = rType, Data = rData });
        }
    }
}
