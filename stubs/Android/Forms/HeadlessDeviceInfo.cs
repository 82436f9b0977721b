// Stands in for the Android device info of Xamarin.Forms.Platform.Android (Device.Info): a portrait
// phone screen.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// A 1080 x 1920 pixel portrait screen at a scale of 2.625.
    /// </summary>
    internal sealed class HeadlessDeviceInfo : DeviceInfo
    {
        private const double Scale = 2.625;

        public HeadlessDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize
        {
            get { return new Size(1080, 1920); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(1080 / Scale, 1920 / Scale); }
        }

        public override double ScalingFactor
        {
            get { return Scale; }
        }
    }
}
