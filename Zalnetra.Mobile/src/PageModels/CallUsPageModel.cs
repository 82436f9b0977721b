/*
 * Shows the contact phone numbers for the current contract and dials one when the user picks it.
 * Initialize fetches the list from the product client under a busy indicator and assigns it to
 * ContactSource, which raises change notification for the bound view. The call command passes the
 * chosen entry's phone number to DeviceHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;

namespace Zalnetra.Mobile.PageModels
{
    public class CallUsPageModel : BasePageModel
    {
        private readonly IProductClient _productClient;

        private IList _contactSource;
        public IList ContactSource
        {
            get => _contactSource;
            set
            {
                _contactSource = value;
                RaisePropertyChanged(() => ContactSource);
            }
        }

        public CallUsPageModel(IMvxNavigationService mvxNavigationService, IProductClient productClient) : base(mvxNavigationService)
        {
            PageTitle = "Call us";
            _productClient = productClient;
        }

        public override async Task Initialize()
        {
            // ContractId's Value is the contract that is loaded. If the load fails, ContactSource
            // becomes null.
            var contractId = ContractId.Value;
            ContactSource = await LoadCallUs(contractId);
        }

        private System.Windows.Input.ICommand _callCommand;
        public System.Windows.Input.ICommand CallCommand =>
            _callCommand ?? (_callCommand = new Xamarin.Forms.Command<ProductPhoneDto>((x) => { Call(x); }));

        /// <summary>
        /// A null entry passes a null phone number on to DeviceHelper.Call. Because the method is
        /// async void, the command returns before dialing finishes.
        /// </summary>
        private async void Call(ProductPhoneDto productPhone)
        {
            await DeviceHelper.Call(productPhone?.Phone);
        }

        /// <summary>
        /// Busy is cleared before the result is checked, so it ends on both paths. On failure, the
        /// response goes to ValidateFailedServiceRequest, the message is logged, and null is
        /// returned.
        /// </summary>
        private async Task<List<ProductPhoneDto>> LoadCallUs(int contractId)
        {
            await _BusyManager.SetBusy();

            var response = await _productClient.LoadCallUs(contractId);

            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadCallUs:{Message}", response.ResponseMessage);

            return null;
        }
    }
}
