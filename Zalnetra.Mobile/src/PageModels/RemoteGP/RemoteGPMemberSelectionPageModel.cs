/*
 * Lets the user choose which family member on the policy the remote GP request is for. Prepare
 * shows the message and the members from the parameter's data and preselects the first member.
 * NextCommand stores the chosen member's contract id on the parameter and opens the email
 * confirmation page. That parameter is passed onward until the description page reads the id into
 * its request.
 */
using System;
using System.Linq;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    using Parameters = PageModelParameters;

    public class RemoteGPMemberSelectionPageModel : BasePageModelProcess<Parameters.RemoteGPParameter<GpAppointmentDetailDto>>
    {
        #region Fields

        private Parameters.RemoteGPParameter<GpAppointmentDetailDto> _parameter;
        private string _message;
        /// <summary>
        /// Array copy of the data's FamilyMembers; it stays null when the data or its list is null.
        /// </summary>
        private FamilyMembersDto[] _familyMembersSource;
        private FamilyMembersDto _selectedFamilyMembers;

        private ICommand _nextCommand;

        #endregion

        #region Constructor

        public RemoteGPMemberSelectionPageModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            CancelButtonVisible = true;
        }

        #endregion

        #region Public Properties

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public FamilyMembersDto[] FamilyMembersSource
        {
            get => _familyMembersSource;
            set
            {
                _familyMembersSource = value;
                RaisePropertyChanged(() => FamilyMembersSource);
            }
        }

        public FamilyMembersDto SelectedFamilyMember
        {
            get => _selectedFamilyMembers;
            set
            {
                _selectedFamilyMembers = value;
                RaisePropertyChanged(() => SelectedFamilyMember);
            }
        }

        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand));

        #endregion

        #region Methods

        private async void ExecuteNextCommand()
        {
            // Nothing happens without a selection, for example when the data held no members and
            // so nothing was preselected.
            if (SelectedFamilyMember != null)
            {
                // The description page sends this contract id as the request's ContractId.
                _parameter.SelectedContractId = SelectedFamilyMember.ContractId;
                await _MvxNavigationService.Navigate<RemoteGPConfirmEmailPageModel, Parameters.RemoteGPParameter
                <GpAppointmentDetailDto>>(_parameter);
                }
        }

        public override void Prepare(Parameters.RemoteGPParameter<GpAppointmentDetailDto> parameter)
        {
            base.Prepare(parameter);

            PageTitle = parameter.Title;
            _parameter = parameter;

            if (_parameter.Data != null)
            {
                Message = _parameter.Data.Message;
                FamilyMembersSource = _parameter.Data.FamilyMembers?.ToArray();
                if (FamilyMembersSource != null)
                {
                    // Preselects the first member so Next works without a tap; an empty list
                    // yields null, and Next then does nothing until a member is chosen.
                    SelectedFamilyMember = FamilyMembersSource.FirstOrDefault();
                }
            }

            // The cancel text depends only on the mode, so it is set even when the parameter
            // carries no data.
            if (parameter.IsAppointment)
            {
                CancelDisplayText = APPOINTMENT_CANCEL_TEXT;
            }
            else
            {
                CancelDisplayText = REMOTE_GP_CANCEL_TEXT;
            }
        }

        #endregion
    }
}
