using System;
using System.Collections.Generic;

namespace filtratest.Utils
{
    public class EventBus
    {
        private readonly Dictionary<Type, object> lookup;

        public EventBus()
        {
            lookup = new Dictionary<Type, object>();
        }

        // For each distinct type T, the collection holds closures to call for that type of event.
        // We can easily look up the collection if we know the type, passed as the variable k below.
        public Action Subscribe<T>(Action<T> handler)
        {
            HashSet<Action<T>> subscribers = GetOrCreateSubscribersFor<T>();
            subscribers.Add(handler);
            // The returned closure removes exactly this handler. Adding the same delegate twice
            // registers it only once.
            return () =>
            {
                subscribers.Remove(handler);
            };
        }

        public void Unsubscribe(Action handler)
        {
            handler();
        }

        public void Publish<T>(T news)
        {
            object value;
            if (!lookup.TryGetValue(typeof(T), out value))
            {
                return;
            }
            // Dispatch uses the static type T, so publishing through a base type does not reach
            // subscribers of the derived type. A copy is iterated, so subscribing or unsubscribing
            // during Publish takes effect from the next Publish.
            foreach (Action<T> action in new List<Action<T>>((HashSet<Action<T>>)value))
            {
                action(news);
            }
        }

        private HashSet<Action<T>> GetOrCreateSubscribersFor<T>()
        {
            Type k = typeof(T);
            if (!lookup.ContainsKey(k))
            {
                lookup.Add(k, new HashSet<Action<T>>());
            }
            return (HashSet<Action<T>>)lookup[k];
        }
    }
}
