/*
 * Contract for setting and clearing a busy state asynchronously, reporting changes through
 * BusyChangedEvent with a BusyChangedEventArgs payload.
 */
using System;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.BusyManager
{
    public interface IBusyManager
    {
        event EventHandler<BusyChangedEventArgs> BusyChangedEvent;

        Task SetBusy();
        Task SetUnBusy();

        bool IsBusy { get; }
        bool IsReady { get; }
    }
}
