using System;
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK.Messaging;

namespace TELVORIX.PaveIR.PPM.Messaging
{
    /// <summary>
    /// Delivers each published message to the handlers registered for its type (or a base type),
    /// on the publishing thread.
    /// </summary>
    internal class MessageHub : IMessageHub
    {
        private readonly Dictionary<Guid, Tuple<Type, Action<object>>> _handlers = new Dictionary<Guid, Tuple<Type, Action<object>>>();

        public void PublishMessage<T>(T message)
        {
            List<Action<object>> handlers;
            // Copied under the lock, so handlers may register or unregister while being called.
            lock (_handlers)
            {
                handlers = _handlers.Values.Where(h => h.Item1.IsAssignableFrom(typeof(T))).Select(h => h.Item2).ToList();
            }
            foreach (var handler in handlers)
            {
                handler(message);
            }
        }

        public Guid RegisterMessageHandler<T>(Action<T> handle)
        {
            var id = Guid.NewGuid();
            lock (_handlers)
            {
                _handlers[id] = Tuple.Create<Type, Action<object>>(typeof(T), m => handle((T)m));
            }
            return id;
        }

        public void UnregisterMessageHandler(Guid handle)
        {
            lock (_handlers)
            {
                _handlers.Remove(handle);
            }
        }
    }
}
