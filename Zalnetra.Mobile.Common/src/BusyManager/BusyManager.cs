/*
 * Keeps one busy flag for the app and raises BusyChangedEvent only when a call flips it, so
 * calling SetBusy twice in a row notifies listeners once.
 */
using System;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.BusyManager
{
    /// <summary>
    /// One busy state for the whole app; listeners hear of each change.
    /// </summary>
    public class BusyManager : IBusyManager
    {
        public event EventHandler<BusyChangedEventArgs> BusyChangedEvent;

        public bool IsBusy { get; private set; }

        public bool IsReady => !IsBusy;

        public Task SetBusy()
        {
            SetState(true);
            return Task.CompletedTask;
        }

        public Task SetUnBusy()
        {
            SetState(false);
            return Task.CompletedTask;
        }

        private void SetState(bool busy)
        {
            if (IsBusy != busy)
            {
                IsBusy = busy;
                // Handlers run on the caller's thread before SetBusy or SetUnBusy returns its
                // already completed Task.
                BusyChangedEvent?.Invoke(this, new BusyChangedEventArgs(busy));
            }
        }
    }
}
