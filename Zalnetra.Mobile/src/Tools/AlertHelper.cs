/*
 * Shows alerts and action sheets on the application's current main page and maps an AlertType to a
 * title. The info, confirmation and action-sheet methods return the page's task for the caller to
 * await. ErrorDisplayAlert and DisplayAlert post the alert to the main thread and return without
 * waiting.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Tools
{
    public static class AlertHelper
    {
        public static Task InfoDisplayAlertAsync(string message, AlertType alertType = AlertType.Info)
        {
            var title = GetTitle(alertType);
            return App.Current.MainPage.DisplayAlert(title, message, "OK");
        }

        /// <summary>
        /// The task yields true for Yes and false for No.
        /// </summary>
        public static Task<bool> DisplayConfirmationAlertAsync(string title, string message)
        {
            return App.Current.MainPage.DisplayAlert(title, message, "Yes", "No");
        }

        public static void ErrorDisplayAlert(string message, AlertType alertType = AlertType.Error)
        {
            var title = GetTitle(alertType);

            // A blank or null message shows nothing.
            if (!string.IsNullOrWhiteSpace(message))
            {
                DisplayAlert(title, message, "OK");
            }
        }

        /// <summary>
        /// The dialog task is not awaited, so this returns before the user dismisses the alert; the
        /// call is marshalled onto the main thread.
        /// </summary>
        public static void DisplayAlert(string title, string message, string cancel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                App.Current.MainPage.DisplayAlert(title, message, cancel);
            });
        }

        public static Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return App.Current.MainPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }

        /// <summary>
        /// Any type other than Info, Error included, gets the "Error" title.
        /// </summary>
        private static string GetTitle(AlertType alertType = AlertType.Error)
        {
            switch (alertType)
            {
                case AlertType.Info:
                    return "Information";
                case AlertType.Error:
                default:
                    return "Error";
            }
        }
    }
}
