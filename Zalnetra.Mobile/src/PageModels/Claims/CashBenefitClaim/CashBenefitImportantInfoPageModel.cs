/*
 * Shows the important information for a cash benefit claim and leads to its next step. Prepare
 * takes the text from the navigation parameter and loads step progress in the background. The Next
 * command then passes the same parameter on, either to the available benefits page when the
 * payment step is skipped or to the bank details page otherwise.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Logging;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModelParameters;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    public class CashBenefitImportantInfoPageModel : BasePageModelProcess<CashBenefitParameter<ClaimBankDetailsDto>>
    {
        #region Local fields
        private readonly ICashBenefitClient _cashBenefitClient;

        //Page's parameters
        private CashBenefitParameter<ClaimBankDetailsDto> _cashBenefitParameter;

        /// <summary>
        /// Lines of important information taken from the navigation parameter.
        /// </summary>
        private string[] _importantInformation;

        private System.Windows.Input.ICommand _nextCommand;
        #endregion

        #region Constructor

        public CashBenefitImportantInfoPageModel(
            MvvmCross.Navigation.IMvxNavigationService navigationService,
            ICashBenefitClient cashBenefitClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            _cashBenefitClient = cashBenefitClient;
        }
        #endregion

        #region Public Properties

        public string[] ImportantInformation
        {
            get
            {
                return _importantInformation;
            }
            set
            {
                _importantInformation = value;

                RaisePropertyChanged("ImportantInformation");
            }
        }
        #endregion

        #region PageModel Override Methods

        /// <summary>
        /// Needs a current ContractId, which is dereferenced when the steps request is built.
        /// Progress is loaded on the thread pool and not awaited, so FullProgress and Progress stay
        /// unset until the steps response arrives, and remain so if it returns null.
        /// </summary>
        public override void Prepare(CashBenefitParameter<ClaimBankDetailsDto> parameter)
        {
            base.Prepare(parameter);
            _cashBenefitParameter = parameter;
            ImportantInformation = _cashBenefitParameter.ImportantInfo;
            Task.Run(async () =>
            {
                var result = await LoadStepsCashBenefitAsync(_cashBenefitClient, new StepsRequest
                {
                    ClaimContractId = _cashBenefitParameter.ClaimContractId,
                    ClaimId = _cashBenefitParameter.ClaimId,
                    ContractId = this.ContractId.Value,
                    CurrentStep = "ImportantInformation"
                });

                if (result != null)
                {
                    this.FullProgress = result.TotalNumberOfSteps;
                    this.Progress = result.CurrentStepIndex;
                }
            });
        }

        /// <summary>
        /// This command is called on the 'Next' command button
        /// </summary>
        public System.Windows.Input.ICommand NextCommand
        {
            // Created on first read and reused after that.
            get { return _nextCommand ?? (_nextCommand = new Xamarin.Forms.Command(ExecuteNextCommand)); }
        }

        /// <summary>
        /// Executes the next command.
        /// </summary>
        private async void ExecuteNextCommand()
        {
            // When SkipClaimPaymentStep is set, bank details are not collected and the flow goes
            // straight to the available benefits page. In both branches the same parameter object
            // is passed on.
            if (_cashBenefitParameter.Data.SkipClaimPaymentStep)
            {
                await this._MvxNavigationService
                .Navigate<CashBenefitAvailableBenefitsPageModel, CashBenefitParameter>(_cashBenefitParameter);
            }
            else
            {
                await this._MvxNavigationService
                    .Navigate<CashBenefitBankDetailsPageModel, CashBenefitParameter<ClaimBankDetailsDto>>(_cashBenefitParameter);
            }
        }
        #endregion
    }
}
