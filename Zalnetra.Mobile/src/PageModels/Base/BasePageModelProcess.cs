/*
 * Provides a base for multi-step process pages. It tracks progress values, offers a nav-bar cancel
 * that asks for confirmation before going to the tabbed menu, and wraps two API loads that return
 * null on failure. CancelDisplayText defaults to the claim setup question and is virtual, and two
 * more cancel texts are declared as protected constants for subclasses. The generic form adds an
 * empty Prepare for MvvmCross parameters.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Base
{
    public class BasePageModelProcess<T> : BasePageModelProcess, IMvxViewModel<T>
    {
        public BasePageModelProcess(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }

        public virtual void Prepare(T parameter) { }
    }

    public class BasePageModelProcess : BasePageModel
    {
        protected const string APPOINTMENT_CANCEL_TEXT = "Do you wish to cancel this appointment request?";
        protected const string REMOTE_GP_CANCEL_TEXT = "Do you wish to cancel sending this message to a GP? ";
        protected virtual string CancelDisplayText { get; set; } = "Do you wish to cancel setting up this claim?";

        public BasePageModelProcess(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
            // Process pages show the cancel button by default.
            CancelButtonVisible = true;
        }

        /// <summary>
        /// FullProgress and Progress raise change notification on every set, even when the value is
        /// unchanged.
        /// </summary>
        private double _fullProgress;
        public double FullProgress
        {
            get => _fullProgress;
            set
            {
                _fullProgress = value;
                RaisePropertyChanged(() => FullProgress);
            }
        }
        private double _progress;
        public double Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                RaisePropertyChanged(() => Progress);
            }
        }

        private ICommand _cancelButtonNavBarCommand;

        public ICommand CancelButtonNavBarCommand
        {
            get {
                if (_cancelButtonNavBarCommand == null)
                {
                    _cancelButtonNavBarCommand = new Command(() => { CancelClick(); });
                }

                return _cancelButtonNavBarCommand;
            }
        }
                  
        /// <summary>
        /// This is async void, so callers cannot await it. "No" leaves the page as it is, and "Yes"
        /// queues navigation to TabbedMenuPageModel on the main thread.
        /// </summary>
        protected async void CancelClick()
        {
            if (await App.Current.MainPage.DisplayAlert("Confirm", CancelDisplayText, "Yes", "No"))
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                    await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
                });
            }
        }

        /// <summary>
        /// ContractId must have a value, since .Value on a null int? throws
        /// InvalidOperationException. The busy indicator is on only for the API call; on failure
        /// the response message is logged and null is returned.
        /// </summary>
        protected async Task<ZalnetraClaimAvailableDto> LoadZalnetraClaimAvailability()
        {
            await _BusyManager.SetBusy();

            var apiReturn = await _policyClient.LoadZalnetraClaimAvailability(ContractId.Value);

            await _BusyManager.SetUnBusy();

            if (apiReturn.DidSucceed)
            {
                return apiReturn.Entity;

            }

            _Logger.Error("Error calling LoadZalnetraClaimAvailability:{Message}", apiReturn.ResponseMessage);

            return null;

        }

        /// <summary>
        /// Unlike the availability load, this shows no busy indicator and uses the client passed
        /// in; a failed call is logged and gives null.
        /// </summary>
        protected async Task<StepsDto> LoadStepsCashBenefitAsync(ICashBenefitClient cashBenefitClient, StepsRequest content)
        {
            var loadStepsResult = await cashBenefitClient.LoadSteps(content);
            if (loadStepsResult.DidSucceed)
            {
                return loadStepsResult.Entity;
            }
            else
            {
                _Logger.Error("Error calling LoadStepsCashBenefitAsync:{Message}", loadStepsResult.ResponseMessage);
                return null;
            }
        }

    }
}
