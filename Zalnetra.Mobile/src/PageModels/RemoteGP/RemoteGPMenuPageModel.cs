/*
 * Builds the Remote GP menu from the detail passed in by navigation and routes the user's choice.
 * Prepare copies the detail's message, turns its phone number into one call entry, and adds two
 * fixed email entries, each tagged with a RemoteGPType that the choose command branches on. The
 * choose command dials for the call entry. For the other entries it needs a contract id, loads
 * either appointment or message-a-GP detail through the policy client inside the busy indicator,
 * and sends the result on. With more than one family member the user first picks a member; with
 * exactly one, that member's contract is preselected and the email confirmation page opens.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using static Zalnetra.Mobile.Common.Constants;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Models.Contact;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.Generic;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    public class RemoteGPMenuPageModel : BasePageModel<RemoteGPParameter<RemoteGpDetailDto>>
    {
        #region Properties
        private string _message;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        private ContactModel _callDetails;
        public ContactModel CallDetails
        {
            get
            {
                return _callDetails;
            }
            set
            {
                _callDetails = value;
                RaisePropertyChanged(() => CallDetails);
            }
        }

        private List<ContactModel> _emails;

        public List<ContactModel> Emails
        {
            get { return _emails; }
            set
            {
                _emails = value;
                RaisePropertyChanged(() => Emails);
            }
        }
        #endregion

        #region Constructors
        public RemoteGPMenuPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
            PageTitle = "Remote GP";
        }

        /// <summary>
        /// A null parameter or null Data leaves Message, CallDetails and Emails unset, so the menu
        /// binds to nulls.
        /// </summary>
        public override void Prepare(RemoteGPParameter<RemoteGpDetailDto> parameter)
        {
            base.Prepare(parameter);

            var data = parameter?.Data;

            if (data != null)
            {
                Message = data.Message;
                CallDetails = PopulateCallDetails(data.RemoteGpPhoneNumber);
                Emails = PopulateEmails();
            }
        }
        #endregion

        #region Commands
        private ICommand _chooseCommand;
        public ICommand ChooseCommand
        {
            get
            {
                // Built once on first access; the command takes a RemoteGPType parameter, which
                // ExecuteChooseCommand branches on.
                return _chooseCommand ??
                    (_chooseCommand = new Command<RemoteGPType>(ExecuteChooseCommand));
            }
        }

        private async void ExecuteChooseCommand(RemoteGPType remoteGPType)
        {
            // Computed up front and also stored on the outgoing parameter as IsAppointment, so
            // later pages know which of the two flows they are in.
            bool isAppointment = remoteGPType == RemoteGPType.RequestAppointment;

            if (remoteGPType == RemoteGPType.Tel)
            {
                // Dials the number set in Prepare; if CallDetails was never set, null is passed to
                // DeviceHelper.Call.
                await DeviceHelper.Call(CallDetails?.Phone);
            }
            else if (ContractId.HasValue)
            {
                // Without a ContractId from the base, the email options do nothing. Both loaders
                // return GpAppointmentDetailDto, so one parameter type serves both flows.
                var data = (isAppointment) ?
                    await LoadGpAppointmentDetailAsync(ContractId.Value) :
                    await LoadMessageGpDetailAsync(ContractId.Value);

                // A failed load returns null after the loader has already reported it, so the
                // choice ends here; a null FamilyMembers list also ends it.
                if (data != null)
                {
                    var familyMembers = data.FamilyMembers;

                    if (familyMembers != null)
                    {
                        var parameter = new RemoteGPParameter<GpAppointmentDetailDto>
                        {
                            IsAppointment = isAppointment,
                            Data = data
                        };

                        /// Choose recipient
                        if (familyMembers.Count > 1)
                        {
                            // The member selection page receives the parameter with no
                            // SelectedContractId, leaving that choice to it.
                            await _MvxNavigationService.Navigate<RemoteGPMemberSelectionPageModel, RemoteGPParameter<GpAppointmentDetailDto>>(
                              parameter);
                        }
                        else
                        {
                            // Reached with zero or one member; with zero, FirstOrDefault gives
                            // null and no navigation occurs.
                            var familyMember = familyMembers.FirstOrDefault();

                            if (familyMember != null)
                            {
                                // With a single member, its ContractId is preselected so the
                                // member selection page is skipped.
                                parameter.SelectedContractId = familyMember.ContractId;

                                await _MvxNavigationService.Navigate<RemoteGPConfirmEmailPageModel, RemoteGPParameter<GpAppointmentDetailDto>>(
                                  parameter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the appointment detail for the contract, or null after the base validation and
        /// an error log when the call fails; the busy indicator covers only the client call.
        /// </summary>
        private async Task<GpAppointmentDetailDto> LoadGpAppointmentDetailAsync(int contractId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadGpAppointmentDetail(contractId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadGpAppointmentDetailAsync:{Message}", response.ResponseMessage);

            return null;
        }

        /// <summary>
        /// Follows the same pattern as LoadGpAppointmentDetailAsync but calls LoadMessageGpDetail;
        /// both use _policyClient, which comes from the base class.
        /// </summary>
        private async Task<GpAppointmentDetailDto> LoadMessageGpDetailAsync(int contractId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadMessageGpDetail(contractId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);

            _Logger.Error("Error calling LoadMessageGpDetailAsync:{Message}", response.ResponseMessage);

            return null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The call option is tagged RemoteGPType.Tel, which ExecuteChooseCommand dials; the two email
        /// options are tagged RequestAppointment and MessageGP and map onto its other branches.
        /// </summary>
        private ContactModel PopulateCallDetails(string number)
        {
            // Only the phone number comes from the service detail; the department text and the
            // single opening-hours entry are fixed.
            return new ContactModel
            {
                RemoteGPType = RemoteGPType.Tel,
                Department = "Book an appointment with a GP",
                Phone = number,
                OpeningHours = new List<DepartmentHoursDto>
                {
                    new DepartmentHoursDto
                    {
                        Hours = "24 hours a day",
                        Period = "Monday – Sunday"
                    }
                }
            };
        }
        /// <summary>
        /// Only the Appointment-tagged entry leads to the appointment flow; any other value but Tel
        /// passed to the choose command, Message included, loads the message detail.
        /// </summary>
        private List<ContactModel> PopulateEmails()
        {
            // Both entries carry fixed text and the same fixed opening hours; none of it comes
            // from the service detail.
            return new List<ContactModel>
            {
                new ContactModel
                {
                    RemoteGPType = RemoteGPType.RequestAppointment,
                    Department = "Request an appointment",
                    Text = "Request an appointment and we will send you an email with the next available appointment, within 4 hours of your request.",
                    OpeningHours = new List<DepartmentHoursDto>
                    {
                        new DepartmentHoursDto { Hours = "8am – 10pm", Period = "Monday – Sunday" }
                    }
                },
                new ContactModel
                {
                    RemoteGPType = RemoteGPType.MessageGP,
                    Department = "Message a GP",
                    Text = "If you have a general healthcare query you can message a doctor using this simple service. The doctor will respond to your email address the next working day.",
                    OpeningHours = new List<DepartmentHoursDto>
                    {
                        new DepartmentHoursDto { Hours = "8am – 10pm", Period = "Monday – Sunday" }
                    }
                }
            };
        }
        #endregion
    }
}
