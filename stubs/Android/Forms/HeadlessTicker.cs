// Stands in for the Android ticker of Xamarin.Forms.Platform.Android (the animation clock): with no
// screen to animate, every running animation is taken to its end on the main thread.
using Xamarin.Forms.Internals;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// Finishes animations on the next turn of the main-thread queue.
    /// </summary>
    internal sealed class HeadlessTicker : Ticker
    {
        private bool _enabled;

        protected override void EnableTimer()
        {
            _enabled = true;
            MainLooper.Post(Tick);
        }

        protected override void DisableTimer()
        {
            _enabled = false;
        }

        private void Tick()
        {
            if (!_enabled)
            {
                return;
            }

            SendFinish();
            if (_enabled)
            {
                MainLooper.Post(Tick);
            }
        }
    }
}
