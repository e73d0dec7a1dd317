// Stand-in for Silverlight's DispatcherTimer on the phone: its clock moves only when the host lets
// time pass, and each timer then ticks once for each Interval that passes, in time order.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        private static TimeSpan now;
        private TimeSpan due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            due = now + Interval;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
        }

        public void Stop()
        {
            running.Remove(this);
        }

        internal static void Advance(TimeSpan span)
        {
            TimeSpan end = now + span;
            DispatcherTimer next;
            while ((next = running.Where(t => t.due <= end).OrderBy(t => t.due).FirstOrDefault()) != null)
            {
                now = next.due;
                next.due += next.Interval;
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            now = end;
        }

        /// <summary>
        /// A tombstoned or closed app's timers are gone.
        /// </summary>
        internal static void StopAll()
        {
            running.Clear();
        }
    }
}
