/*
 * In-process publish/subscribe, keyed by the exact static message type. Subscribe returns an
 * action that removes the handler. SubscriberList collects these actions so a component can drop
 * all of its subscriptions at once.
 */
using System;
using System.Collections.Generic;

namespace BrilaRex.Utils
{
    public class EventBus
    {
        /// <summary>
        /// Maps each message type to a HashSet&lt;Action&lt;T&gt;&gt; stored as object; the casts
        /// in Publish and GetOrCreateSubscribersFor rely on that pairing.
        /// </summary>
        private readonly Dictionary<Type, object> lookup;

        public EventBus()
        {
            this.lookup = new Dictionary<Type, object>();
        }

        /// <summary>
        /// Subscribing the same delegate twice keeps one entry, because the set holds it only once.
        /// </summary>
        public Action Subscribe<T>(Action<T> handler)
        {
            var subscribers = GetOrCreateSubscribersFor<T>();

            subscribers.Add(handler);

            return () => subscribers.Remove(handler);
        }

        public void Unsubscribe(Action handler)
        {
            handler();
        }

        /// <summary>
        /// Dispatch uses typeof(T) as written at the call site, so subscribers to a base type do
        /// not receive messages published as a derived type. A type with no subscribers is ignored.
        /// </summary>
        public void Publish<T>(T news)
        {
            if (!this.lookup.TryGetValue(typeof(T), out var generalSet))
                return;

            // A copy is iterated, so a handler may subscribe or unsubscribe for this same type
            // during Publish; the change takes effect from the next Publish.
            foreach (var handler in new List<Action<T>>((HashSet<Action<T>>)generalSet))
            {
                handler(news);
            }
        }

        private HashSet<Action<T>> GetOrCreateSubscribersFor<T>()
        {
            var key = typeof(T);
            if (!this.lookup.ContainsKey(key))
            {
                this.lookup.Add(key, new HashSet<Action<T>>());
            }

            return (HashSet<Action<T>>)this.lookup[key];
        }
    }

    public class SubscriberList
    {
        private readonly List<Action> subscribers;
        private readonly EventBus bus;

        public SubscriberList(EventBus bus)
        {
            this.subscribers = new List<Action>();
            this.bus = bus;
        }

        public void Subscribe<T>(Action<T> handler)
        {
            this.subscribers.Add(this.bus.Subscribe(handler));
        }

        /// <summary>
        /// The list is cleared after the removals, so a second call does nothing.
        /// </summary>
        public void UnsubscribeAll()
        {
            foreach (var action in subscribers)
            {
                this.bus.Unsubscribe(action);
            }
            this.subscribers.Clear();
        }

        public EventBus EventBus()
        {
            return this.bus;
        }
    }
}
