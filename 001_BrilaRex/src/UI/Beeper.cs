using BrilaRex.Domain;
using BrilaRex.Utils;
using System.Threading.Tasks;

namespace BrilaRex.UI
{
    /// <summary>
    /// Plays sound when key test events occur. The lifetime is as defined by the container.
    /// </summary>
    class Beeper
    {
        public Beeper(EventBus eventBus)
        {
            // The subscriptions are never removed, so they last as long as this instance.
            eventBus.Subscribe<TimeoutHit>(message => this.LongBeep());
            eventBus.Subscribe<StepChanged>(message => this.ShortBeep());
            eventBus.Subscribe<TestFinished>(message => this.ShortBeep());
        }

        private void ShortBeep()
        {
            // Console.Beep blocks for its whole duration, so it runs on the thread pool to keep
            // the publisher free. It lasts 500 ms here and 1500 ms for a timeout.
            Task.Run(() => System.Console.Beep(800, 500));
        }

        private void LongBeep()
        {
            Task.Run(() => System.Console.Beep(800, 1500));
        }
    }
}
