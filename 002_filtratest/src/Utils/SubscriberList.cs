using System;
using System.Collections.Generic;

namespace filtratest.Utils
{
    /// <summary>
    /// Remembers the unsubscribe actions returned by EventBus.Subscribe, so that a single
    /// UnsubscribeAll call removes every handler registered through this list.
    /// </summary>
    public class SubscriberList
    {
        private readonly List<Action> subscribers;
        private readonly EventBus bus;

        public SubscriberList(EventBus bus)
        {
            subscribers = new List<Action>();
            this.bus = bus;
        }

        public void Subscribe<T>(Action<T> handler)
        {
            subscribers.Add(bus.Subscribe(handler));
        }

        public void UnsubscribeAll()
        {
            foreach (var handler in subscribers)
            {
                // Each stored action removes its own handler from the bus's set for that event
                // type.
                bus.Unsubscribe(handler);
            }
            // Clearing means that a second UnsubscribeAll does nothing, and the list can be reused
            // for new subscriptions.
            subscribers.Clear();
        }

        public EventBus EventBus()
        {
            return bus;
        }
    }
}
