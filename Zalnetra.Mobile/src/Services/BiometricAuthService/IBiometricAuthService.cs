/*
 * Declares async biometric calls for availability, authentication and a per-view-model permission
 * prompt, plus an event that carries dialog text in AuthEventArgs.
 */
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Services.BiometricAuthService
{
    public interface IBiometricAuthService
    {
        event EventHandler<AuthEventArgs> OnDialogFragmentRefresh;

        Task<bool> AskAllowBiometricsAuth<TViewModel>() where TViewModel : class, IMvxViewModel;

        Task<bool> IsAvailableAsync();

        Task<bool> Authenticate();
    }
}
