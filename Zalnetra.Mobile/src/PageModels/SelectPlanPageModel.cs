/*
 * Shows the plans handed over as a (bool, list) tuple and handles the user picking one. Picking
 * goes through the SelectedProduct setter, which runs the select command. That command stores the
 * plan's id, protocol flag and name on the page and in the app-wide customer settings, turns on
 * the busy indicator and switches to the plan's branding. It then lets the base class check the
 * fair-processing policy before moving on to member selection. The tuple's flag decides whether
 * the back arrow shows and whether CanCancel is set.
 */
using Microsoft.AppCenter.Crashes;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.SecureSettings;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using MvvmCross.Logging;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels
{
    public class SelectPlanPageModel : BasePageModel<(bool, List<LoginPolicyDto>)>
    {
        private readonly IPolicyClient _policyClient;
        private LoginPolicyDto _selectedProduct;
        private List<LoginPolicyDto> _products;
        private bool _canCancel;
        private ICommand _selectProductCommand;
        private ICommand _cancelCommand;

        public LoginPolicyDto SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                _selectedProduct = value;
                if (value != null)
                {
                    SelectProductCommand?.Execute(value);
                }
                RaisePropertyChanged(nameof(SelectedProduct));
            }
        }

        public List<LoginPolicyDto> Products
        {
            get => _products;
            set
            {
                _products = value;
                RaisePropertyChanged();
            }
        }

        public bool CanCancel
        {
            get => _canCancel;
            set
            {
                _canCancel = value;
                RaisePropertyChanged();
            }
        }

        public SelectPlanPageModel(IMvxNavigationService mvxNavigationService, IPolicyClient policyClient
            , ISecureSettingsManager secureSettingsManager, IMvxLog log)
            : base(mvxNavigationService)
        {
            PageTitle = "Select Your Plan";
            _policyClient = policyClient;
        }

        /// <summary>
        /// Item1 is the cancel flag and Item2 the plan list; for example, (false, plans) hides the
        /// back arrow and sets CanCancel false. Both are set before base.Prepare runs.
        /// </summary>
        public override void Prepare((bool, List<LoginPolicyDto>) parameter)
        {
            Products = parameter.Item2;
            IsBackArrowVisible = CanCancel = parameter.Item1;
            base.Prepare(parameter);
        }

        public override void ViewAppearing()
        {
            // Cleared before the base runs, so the same plan can be set again on return; the
            // setter does not run the command for null.
            SelectedProduct = null;
            base.ViewAppearing();
        }

        public ICommand SelectProductCommand
        {
            get
            {
                return _selectProductCommand ?? (_selectProductCommand = new Command<LoginPolicyDto>(ExecuteSelectProductCommand));
            }
        }

        protected async void ExecuteSelectProductCommand(LoginPolicyDto product)
        {
            PolicyId = product.PolicyId;

            // Must Store the PolicyId to global settings as this will be needed to get the onboarding documents,
            // contact us Environments and styling for chosen product.
            App.Current.CustomerGlobalSettings.PolicyId = product.PolicyId;
            App.Current.CustomerGlobalSettings.IsProtocolProduct = product.IsProtocol;
            App.Current.CustomerGlobalSettings.ProductName = product.Name;

            // Busy is turned on before branding and the policy check; this method does not turn it
            // off.
            await _BusyManager.SetBusy();

            // Branding is skipped when no branding service is set.
            _brandingService?.SetBranding(product.CustomBranding, product.IsProtocol);

            // The plan's id is passed as well as stored, so the check uses the plan just picked.
            await CheckFairProcessingPolicyAndNavigateToMemberSelection(product.PolicyId, true);
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new Command(ExecuteCancelCommand));
            }
        }

        protected async void ExecuteCancelCommand()
        {
            // Closes this page and returns to the one before it.
            await _MvxNavigationService.Close(this);
        }
    }
}
