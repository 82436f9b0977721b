/*
 * Lets the user pick which stored telephone number (home, work or mobile) should be used for a
 * remote GP appointment. Prepare copies the three numbers from the parameter's data, records
 * whether none is held and shows the server's contact message. The three IsTelephone flags behave
 * as a radio group, and CanProccess reports whether any of them is chosen. NextCommand writes the
 * chosen number into the parameter's Telephone and goes to the description page only when that
 * value is non-blank. As on the email page, visiting personal details makes the next ViewAppearing
 * return to the tabbed menu.
 */
using System;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Extensions;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalnetra.Mobile.PageModels.RemoteGP
{
    using Parameters = PageModelParameters;

    public class RemoteGPContactAppointmentPageModel : BasePageModelProcess<Parameters.RemoteGPParameter<GpAppointmentDetailDto>>
    {
        #region Fields

        private Parameters.RemoteGPParameter<GpAppointmentDetailDto> _parameter;
        private bool _navigatedFromDetails;
        /// <summary>
        /// True when Prepare found all three numbers null or whitespace.
        /// </summary>
        private bool _notHoldAnyContacts;
        private bool _isTelephoneHome;
        private bool _isTelephoneWork;
        private bool _isTelephoneMobile;

        private string _telephoneHome;
        private string _telephoneWork;
        private string _telephoneMobile;
        private string _message;

        private ICommand _nextCommand;
        private ICommand _personalDetailsCommand;

        #endregion

        #region Constructor

        public RemoteGPContactAppointmentPageModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
            CancelButtonVisible = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True when any option is selected. It has no backing field, so each flag setter raises
        /// its change, and ViewAppeared raises it once more after the view is shown.
        /// </summary>
        public bool CanProccess => IsTelephoneHome || IsTelephoneWork || IsTelephoneMobile;

        public bool NotHoldAnyContacts
        {
            get => _notHoldAnyContacts;
            set
            {
                _notHoldAnyContacts = value;
                RaisePropertyChanged(() => NotHoldAnyContacts);
            }
        }

        public bool IsTelephoneHome
        {
            get => _isTelephoneHome;
            set
            {
                _isTelephoneHome = value;
                // Selecting one option clears the other two. Clearing happens only on a true
                // value, so the nested false assignments do not cascade: setting Home to true sets
                // Work to false and Mobile to false, and each of those only raises its own change.
                if (_isTelephoneHome)
                {
                    IsTelephoneWork = false;
                    IsTelephoneMobile = false;
                }
                RaisePropertyChanged(() => IsTelephoneHome);
                RaisePropertyChanged(() => CanProccess);
            }
        }

        public bool IsTelephoneWork
        {
            get => _isTelephoneWork;
            set
            {
                _isTelephoneWork = value;
                // Applies the same exclusive-selection rule as IsTelephoneHome, clearing home and
                // mobile.
                if (_isTelephoneWork)
                {
                    IsTelephoneHome = false;
                    IsTelephoneMobile = false;
                }
                RaisePropertyChanged(() => IsTelephoneWork);
                RaisePropertyChanged(() => CanProccess);
            }
        }

        public bool IsTelephoneMobile
        {
            get => _isTelephoneMobile;
            set
            {
                _isTelephoneMobile = value;
                // Applies the same exclusive-selection rule again, clearing home and work.
                if (_isTelephoneMobile)
                {
                    IsTelephoneHome = false;
                    IsTelephoneWork = false;
                }

                RaisePropertyChanged(() => IsTelephoneMobile);
                RaisePropertyChanged(() => CanProccess);
            }
        }

        public string TelephoneHome
        {
            get => _telephoneHome;
            set
            {
                _telephoneHome = value;
                RaisePropertyChanged(() => TelephoneHome);
            }
        }

        public string TelephoneWork
        {
            get => _telephoneWork;
            set
            {
                _telephoneWork = value;
                RaisePropertyChanged(() => TelephoneWork);
            }
        }

        public string TelephoneMobile
        {
            get => _telephoneMobile;
            set
            {
                _telephoneMobile = value;
                RaisePropertyChanged(() => TelephoneMobile);
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Always executable; the only gate is in ExecuteNextCommand, which navigates only when the
        /// resulting Telephone is non-blank.
        /// </summary>
        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new Command(ExecuteNextCommand, () => true));
        public ICommand PersonalDetailsCommand => _personalDetailsCommand ?? (_personalDetailsCommand = new Command(ExecutePersonalDetailsCommand));

        #endregion

        #region Methods

        private async void ExecuteNextCommand()
        {
            // Because of the setters at most one flag is true, so this chain copies the selected
            // number. When no option is selected, Telephone keeps whatever value the parameter
            // already held.
            if (IsTelephoneHome)
            {
                _parameter.Telephone = TelephoneHome;
            }
            else if (IsTelephoneMobile)
            {
                _parameter.Telephone = TelephoneMobile;
            }
            else if (IsTelephoneWork)
            {
                _parameter.Telephone = TelephoneWork;
            }

            // A selected option whose number is blank, for example a missing work number, leaves
            // the user on this page.
            if (!string.IsNullOrWhiteSpace(_parameter.Telephone))
            {
                await _MvxNavigationService.Navigate<RemoteGPDescriptionPageModel, Parameters.RemoteGPParameter<GpAppointmentDetailDto>>(_parameter);
            }
        }

        private async void ExecutePersonalDetailsCommand()
        {
            _navigatedFromDetails = true;
            await _MvxNavigationService.Navigate<PersonalDetailsPageModel>();
        }

        public override void Prepare(Parameters.RemoteGPParameter<GpAppointmentDetailDto> parameter)
        {
            base.Prepare(parameter);

            _parameter = parameter;
            PageTitle = _parameter.Title;

            // Without data nothing is filled in: the numbers stay null, no option is selected and
            // the cancel text is not set here.
            if (_parameter.Data != null)
            {
                CancelDisplayText = APPOINTMENT_CANCEL_TEXT;
                TelephoneHome = _parameter.Data.TelephoneHome;
                TelephoneWork = _parameter.Data.TelephoneWork;
                TelephoneMobile = _parameter.Data.TelephoneMobile;

                // For example, home null, work empty and mobile whitespace give true, while any
                // one real number gives false.
                NotHoldAnyContacts = string.IsNullOrWhiteSpace(TelephoneHome) &&
                                     string.IsNullOrWhiteSpace(TelephoneWork) &&
                                     string.IsNullOrWhiteSpace(TelephoneMobile);

                Message = _parameter.Data.UnknownContactMethod;
            }
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            // used to return to the tabbed system after the personal details are updated.
            if (_navigatedFromDetails)
            {
                await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
            }
            else
            {
                ((Command)NextCommand)?.ChangeCanExecute();
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            RaisePropertyChanged(() => CanProccess);
        }

        #endregion
    }
}
