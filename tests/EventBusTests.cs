using Xunit;
using BrilaRexBus = BrilaRex.Utils;
using FiltratestBus = filtratest.Utils;

namespace Tests
{
    public class EventBusTests
    {
        /// <summary>
        /// A page drops its handlers while a message is published, as one does that the message
        /// makes leave: the other handlers still get it, and the dropped ones not the next.
        /// </summary>
        [Fact]
        public void HandlersDroppedWhileAMessageIsPublishedLeaveTheOthersToRun()
        {
            int filtratestSeen = 0, brilaRexSeen = 0;
            var filtratestBus = new FiltratestBus.EventBus();
            var filtratestPage = new FiltratestBus.SubscriberList(filtratestBus);
            filtratestPage.Subscribe<string>(_ => filtratestPage.UnsubscribeAll());
            filtratestBus.Subscribe<string>(_ => filtratestSeen++);
            var brilaRexBus = new BrilaRexBus.EventBus();
            var brilaRexPage = new BrilaRexBus.SubscriberList(brilaRexBus);
            brilaRexPage.Subscribe<string>(_ => brilaRexPage.UnsubscribeAll());
            brilaRexBus.Subscribe<string>(_ => brilaRexSeen++);

            filtratestBus.Publish("halt");
            filtratestBus.Publish("halt");
            brilaRexBus.Publish("halt");
            brilaRexBus.Publish("halt");

            Assert.Equal(2, filtratestSeen);
            Assert.Equal(2, brilaRexSeen);
        }
    }
}
