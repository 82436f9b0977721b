using System;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Xamarin.Forms;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using System.Windows.Input;
using Zalnetra.Mobile.Tools;
using Zalnetra.Mobile.PageModels.Base;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitClaimPageModel : BasePageModel<ProductPhoneDto>
    {
        private List<ProductPhoneDto> _contactSource;
        public List<ProductPhoneDto> ContactSource
        {
            get { return _contactSource; }
            set { _contactSource = value; RaisePropertyChanged("ContactSource"); }
        }

        public string WebsiteDescription { get; set; } = "Log in to your Secure Area to make a Cash Benefit Claim";
        public string Url { get; set; } = "www.healthcover.example";

        public CashBenefitClaimPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
        }

        public override async void Prepare(ProductPhoneDto parameter)
        {
            // With a null parameter ContactSource is never assigned and stays null.
            if (parameter != null)
            {
                ContactSource = new List<ProductPhoneDto>();
                ContactSource.Add(parameter);
            }
        }

        private ICommand _callCommand;
        /// <summary>
        /// Built on first read and cached in the field, so every read returns the same command
        /// instance.
        /// </summary>
        public ICommand CallCommand => _callCommand ?? (_callCommand = new Command<ProductPhoneDto>(x =>
        {
            Call(x);
        }));

        private async void Call(ProductPhoneDto productPhone)
        {
            await DeviceHelper.Call(productPhone.Phone);
        }

        private ICommand _openUrlCommand;
        public ICommand OpenUrlCommand => _openUrlCommand ?? (_openUrlCommand = new Command<string>(x =>
        {
            OpenUrl(x);
        }));

        private void OpenUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                Device.OpenUri(new Uri("https://" + url));
            }
        }
    }
}
