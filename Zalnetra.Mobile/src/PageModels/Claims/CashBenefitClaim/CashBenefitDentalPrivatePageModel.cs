/*
 * Handles the dental question step of the cash benefit claim. Prepare stores the parameter from
 * the previous page. Initialize then loads the question text and the list of answers for that
 * contract and benefit, followed by the step progress, while the busy indicator is shown. Picking
 * an answer builds a new parameter from that answer's benefit id and target step and navigates to
 * the claim details page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim;
using Xamarin.Forms;
using System.Windows.Input;

namespace Zalnetra.Mobile.PageModels.Claims.CashBenefitClaim
{
    /// <summary>
    /// Dental question step: asks private or public treatment, and each answer is a BenefitDto that
    /// decides the next benefit and step.
    /// </summary>
    public class CashBenefitDentalPrivatePageModel : BasePageModelProcess<CashBenefitParameter>
    {
        #region fields

        private readonly ICashBenefitClient _cashBenefitClient;
        /// <summary>
        /// Set in Prepare; the constructor default is only a non-null placeholder until then.
        /// </summary>
        private CashBenefitParameter _cashBenefitParameter;

        private string _questionText;
        /// <summary>
        /// Each entry is one answer the view offers, and its Id and TargetStep feed the next page.
        /// </summary>
        private IList<BenefitDto> _targetBenefits;
        #endregion fields

        #region ctor

        public CashBenefitDentalPrivatePageModel(
            IMvxNavigationService navigationService,
            ICashBenefitClient cashBenefitClient) : base(navigationService)
        {
            PageTitle = "Make a New Claim";
            CancelButtonVisible = true;
            _cashBenefitClient = cashBenefitClient;
            IsBackArrowVisible = false;
            _cashBenefitParameter = new CashBenefitParameter();
        }

        #endregion ctor

        #region properties
        public string QuestionText
        {
            get { return _questionText; }
            set { _questionText = value; RaisePropertyChanged("QuestionText"); }
        }

        public IList<BenefitDto> TargetBenefits
        {
            get { return _targetBenefits; }
            set { _targetBenefits = value; RaisePropertyChanged("TargetBenefits"); }
        }

        #endregion

        #region init

        /// <summary>
        /// Unlike the other steps, base.Prepare is not called here, so whatever the base sets from
        /// the parameter is not set for this page.
        /// </summary>
        public override void Prepare(CashBenefitParameter parameter)
        {
            this._cashBenefitParameter = parameter;
        }

        public override Task Initialize()
        {
            return Init();
        }

        /// <summary>
        /// The question and the steps are loaded one after the other, and the busy flag clears only
        /// after both have returned.
        /// </summary>
        private async Task Init()
        {
            await _BusyManager.SetBusy();

            // ClaimContractId must have a value; .Value throws if the previous page left it null.
            var value =
                await LoadDentalPrivateVsNhsQuestion(_cashBenefitParameter.ClaimContractId.Value, _cashBenefitParameter.BenefitId);

            // Null means the load failed and has already been reported, so the question and
            // answers keep their previous values.
            if (value != null)
            {
                QuestionText = value.QuestionText;
                TargetBenefits = value.TargetBenefits;
            }

            // This page reports itself to the steps lookup as the BenefitBrick step.
            var steps = await LoadStepsCashBenefitAsync(_cashBenefitClient,
            new StepsRequest
            {
                ContractId = ContractId.Value,
                ClaimContractId = _cashBenefitParameter.ClaimContractId,
                ClaimId = _cashBenefitParameter.ClaimId,
                CurrentStep = "BenefitBrick"
            });

            // Progress changes only when the steps lookup succeeds; otherwise the bar keeps its
            // earlier values.
            if (steps != null)
            {
                FullProgress = steps.TotalNumberOfSteps;
                Progress = steps.CurrentStepIndex;
            }

            await _BusyManager.SetUnBusy();
        }
        #endregion init

        #region "Answer"

        private ICommand _answerCommand;

        public ICommand AnswerCommand => _answerCommand ?? (_answerCommand = new Command<BenefitDto>(ExecuteAnswerCommand));

        /// <summary>
        /// The chosen answer replaces BenefitId and TargetStep; the other fields are copied so the
        /// claim and session go on to the details page.
        /// </summary>
        private async void ExecuteAnswerCommand(BenefitDto benefit)
        {
            // Title and ClaimWasAuthorised are not set here, so the details page receives whatever
            // a new CashBenefitParameter holds for them.
            var parameters = new CashBenefitParameter
            {
                ClaimContractId = _cashBenefitParameter.ClaimContractId,
                ClaimId = _cashBenefitParameter.ClaimId,
                SessionId = _cashBenefitParameter.SessionId,
                TransactionId = _cashBenefitParameter.TransactionId,
                BenefitId = benefit.Id,
                TargetStep = benefit.TargetStep
            };

            await _MvxNavigationService.Navigate<CashBenefitClaimDetailsPageModel,
                       CashBenefitParameter>(parameters);

        }

        /// <summary>
        /// Returns the question DTO on success. On failure it reports through
        /// ValidateFailedServiceRequest, logs the message and returns null, which Init treats as
        /// nothing to show.
        /// </summary>
        private async Task<DentalPrivateVsNhsQuestionDto> LoadDentalPrivateVsNhsQuestion(int contractId, int benefitId)
        {
            var request = new DentalPrivateVsNhsQuestionRequest
            {
                ContractId = contractId,
                BenefitId = benefitId
            };

            var response = await _cashBenefitClient.LoadDentalPrivateVsNhsQuestion(request);

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadDentalPrivateVsNhsQuestion:{Message}", response.ResponseMessage);

            return null;
        }
        #endregion
    }
}
