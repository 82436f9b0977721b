/*
 * Event payload for busy changes; the constructor copies its argument into the settable Busy
 * property.
 */
using System;

namespace Zalnetra.Mobile.Common.BusyManager
{
    public class BusyChangedEventArgs : EventArgs
    {
        public BusyChangedEventArgs(bool busy)
        {
            Busy = busy;
        }

        public bool Busy { get; set; }
    }
}
