/*
 * Decides how the app should react on resuming, based on how long ago ApplicationContext.SleepTime
 * was set compared with the current UTC time; with no sleep time recorded the status stays Ok.
 */
using System;

namespace Zalnetra.Mobile.Common
{
    public static class ApplicationStatusCalculator
    {
        private const int SLEEP_MINUTES_TO_DISPLAY_PASSCODE = 2;
        private const int SLEEP_MINUTES_TO_DISPLAY_PASSCODE_AND_RESET = 8;

        public static ApplicationStatus Calculate()
        {
            var status = ApplicationStatus.Ok;

            if (ApplicationContext.SleepTime != null)
            {
                // The longer limit is tested first so it wins. With SleepTime at 10:00, 10:05
                // gives PasscodeRequired, 10:09 gives PasscodeRequiredAndResetContext, and exactly
                // 10:02 stays Ok because both comparisons are strict.
                if (ApplicationContext.SleepTime.Value.AddMinutes(SLEEP_MINUTES_TO_DISPLAY_PASSCODE_AND_RESET) < DateTime.UtcNow)
                {
                    status = ApplicationStatus.PasscodeRequiredAndResetContext;
                }
                else if (ApplicationContext.SleepTime.Value.AddMinutes(SLEEP_MINUTES_TO_DISPLAY_PASSCODE) < DateTime.UtcNow)
                {
                    status = ApplicationStatus.PasscodeRequired;
                }
            }
            return status;
        }
    }
}
