/*
 * Opens the phone dialer for a non-blank number and reports any exception from it to App Center
 * instead of throwing; with no await inside, the method completes synchronously.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;

namespace Zalnetra.Mobile.Tools
{
    public static class DeviceHelper
    {
        public static async Task Call(string phoneNumber)
        {
            try
            {
                if(!string.IsNullOrWhiteSpace(phoneNumber))
                    PhoneDialer.Open(phoneNumber);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
