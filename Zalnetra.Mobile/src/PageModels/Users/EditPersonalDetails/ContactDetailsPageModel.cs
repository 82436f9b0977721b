/*
 * Backs an edit screen for a customer's email, three phone numbers and preferred contact choices,
 * loading them through the policy client when the view appears and sending them back on save. The
 * loaded object is the working copy that every bound property reads and writes, while a second
 * object holds a snapshot taken after load and after each successful save, with nulls turned into
 * empty strings. Comparing the two drives FieldsHaveBeenModified and decides whether the email
 * needs confirming. Single-letter API codes are translated to display words through two
 * dictionaries in both directions. Editing a phone number rebuilds the list of offerable preferred
 * numbers and may reset the preference, and Save runs all validations before building the update
 * request.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using Zalnetra.Mobile.Common.Entities.Policy.Requests;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Users.EditPersonalDetails;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Extensions.Strings;

namespace Zalnetra.Mobile.PageModels.Users.EditPersonalDetails
{
    /// <summary>
    /// Relies on members it does not declare, such as CustomerId, InfoMsg, PageTitle, _BusyManager,
    /// _Logger, _policyClient, ValidateFailedServiceRequest and ERROR_REQUIRED, all reached through
    /// BasePageModelEditMember.
    /// </summary>
    public class ContactDetailsPageModel : BasePageModelEditMember
    {
        /// <summary>
        /// Shown under the phone field that the preferred-number choice points to when that field
        /// is blank; the format message below is shown under any filled phone field that fails its
        /// check.
        /// </summary>
        private const string ERROR_PREFERRED_NUMBER_NOT_INPUT = "Please input a number for your preferred choice";
        private const string ERROR_TEL_NUMBER_FORMAT = "Please enter a valid telephone number";
        /// <summary>
        /// Mapping dictionary for mapping the API values to control display values
        /// </summary>
        private readonly Dictionary<string, string> _preferredContactMethodMapping = new Dictionary<string, string>
        {
            { "E", "Email" },
            { "M", "Post" }
        };
        /// <summary>
        /// Codes the API uses for the preferred telephone. The code M means Mobile here but Post in
        /// the contact-method table above, so a code only has meaning together with its dictionary.
        /// The display words here must match the literal strings tested in
        /// ValidatePreferredContactNumber and passed in SetPreferredContactNumber.
        /// </summary>
        private readonly Dictionary<string, string> _preferredContactNumberMapping = new Dictionary<string, string>
        {
            { "W", "Work" },
            { "H", "Home" },
            { "M", "Mobile" },
        };
        /// <summary>
        /// Snapshot as last loaded or saved. Its nulls are stored as empty strings, so comparisons
        /// against the working copy, which is also normalised with ?? string.Empty, treat null and
        /// empty as equal.
        /// </summary>
        private EditContactDetailsDto _contactDetailsMemberInitial;
        /// <summary>
        /// Working copy bound to the screen; null until ViewAppeared completes, or after a failed
        /// load, in which case the field setters below do nothing.
        /// </summary>
        private EditContactDetailsDto _contactDetailsMember;
        /// <summary>
        /// Display words currently offered for the preferred number; starts with all three and is
        /// later narrowed to the phone fields that hold a value.
        /// </summary>
        private List<string> _preferredContactNumberSource;

        /// <summary>
        /// Held only in this class and never sent to the API.
        /// </summary>
        private string _confirmEmail;
        private string _confirEmailError;
        private string _emailError;
        private string _mobileError;
        private string _homeTelephoneError;
        private string _workTelephoneError;
        private bool _isEditable;

        #region Public Properties

        public string Email
        {
            get => _contactDetailsMember?.Email;

            // Raises IsEmailModified and FieldsHaveBeenModified as well because both are computed
            // from the working copy rather than stored.
            set
            {
                if (_contactDetailsMember != null)
                {
                    _contactDetailsMember.Email = value;
                    RaisePropertyChanged(nameof(Email));
                    RaisePropertyChanged(nameof(IsEmailModified));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                    ClearEmailError();
                }
            }
        }

        public string ConfirmEmail
        {
            get => _confirmEmail;

            set
            {
                _confirmEmail = value;
                RaisePropertyChanged(nameof(ConfirmEmail));
                RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                ClearEmailError();
            }
        }

        public bool IsEmailModified => (Email ?? string.Empty) != _contactDetailsMemberInitial?.Email;

        public string ConfirEmailError
        {
            get => _confirEmailError;
            set
            {
                _confirEmailError = value;
                RaisePropertyChanged(nameof(ConfirEmailError));
            }
        }

        public string EmailError
        {
            get => _emailError;
            set
            {
                _emailError = value;
                RaisePropertyChanged(nameof(EmailError));
            }
        }

        public string Mobile
        {
            get => _contactDetailsMember?.TelephoneMobile;
            set
            {
                // The new value is stored before SetPreferredContactNumberDisplaySource runs,
                // because that method reads Mobile to decide which numbers can be offered; the
                // same order holds in the two other phone setters.
                if (_contactDetailsMember != null)
                {
                    _contactDetailsMember.TelephoneMobile = value;
                    SetPreferredContactNumberDisplaySource();
                    RaisePropertyChanged(nameof(Mobile));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                }
            }
        }

        public string MobileError
        {
            get => _mobileError;
            set
            {
                _mobileError = value;
                RaisePropertyChanged(nameof(MobileError));
            }
        }

        public string HomeTelephone
        {
            get => _contactDetailsMember?.TelephoneHome;
            set
            {
                if (_contactDetailsMember != null)
                {
                    _contactDetailsMember.TelephoneHome = value;
                    SetPreferredContactNumberDisplaySource();
                    RaisePropertyChanged(nameof(HomeTelephone));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                }
            }
        }

        public string HomeTelephoneError
        {
            get => _homeTelephoneError;
            set
            {
                _homeTelephoneError = value;
                RaisePropertyChanged(nameof(HomeTelephoneError));
            }
        }

        public string WorkTelephone
        {
            get => _contactDetailsMember?.TelephoneWork;
            set
            {
                if (_contactDetailsMember != null)
                {
                    _contactDetailsMember.TelephoneWork = value;
                    SetPreferredContactNumberDisplaySource();
                    RaisePropertyChanged(nameof(WorkTelephone));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                }
            }
        }

        public string WorkTelephoneError
        {
            get => _workTelephoneError;
            set
            {
                _workTelephoneError = value;
                RaisePropertyChanged(nameof(WorkTelephoneError));
            }
        }

        /// <summary>
        /// Reads as a display word converted from the stored code; a missing or unknown code reads
        /// as an empty string.
        /// </summary>
        public string PreferredContactNumber
        {
            get => GetPreferredContactNumberDisplayValue(_contactDetailsMember?.PreferedTelephone);
            set
            {
                // When there is nothing to store, only the change notification is raised, so the
                // bound picker reads the property again and shows the current value.
                if (_contactDetailsMember != null && value != null)
                {
                    SetPreferedContactNumberValue(value);
                }
                else
                {
                    RaisePropertyChanged(nameof(PreferredContactNumber));
                }
            }
        }

        /// <summary>
        /// Builds a new array on every read from the current list.
        /// </summary>
        public string[] PreferredContactNumberSource => _preferredContactNumberSource.ToArray();

        public string PreferredContactMethod
        {
            get => GetPreferredContactMethodDisplayValue(_contactDetailsMember?.PreferedContactMethod);
            set
            {
                if (_contactDetailsMember != null)
                {
                    SetPreferedContactMethodValue(value);
                }
            }
        }

        /// <summary>
        /// Yields the two display words, Email and Post.
        /// </summary>
        public string[] PreferredContactMethodSource =>
            (from kvp in _preferredContactMethodMapping
                select kvp.Value)
            .ToArray();

        /// <summary>
        /// False while either object is missing. ConfirmEmail plays no part, even though its setter
        /// raises this property. Example: snapshot TelephoneWork '' against a working TelephoneWork
        /// of null counts as unchanged, while '' against '0123' marks the form as modified.
        /// </summary>
        public override bool FieldsHaveBeenModified
        {
            get
            {
                var fieldsModified = false;
                if (_contactDetailsMember != null && _contactDetailsMemberInitial != null)
                {
                    fieldsModified |= (_contactDetailsMemberInitial.Email != (_contactDetailsMember.Email ?? string.Empty));
                    fieldsModified |= (_contactDetailsMemberInitial.TelephoneHome != (_contactDetailsMember.TelephoneHome ?? string.Empty));
                    fieldsModified |= (_contactDetailsMemberInitial.TelephoneMobile != (_contactDetailsMember.TelephoneMobile ?? string.Empty));
                    fieldsModified |= (_contactDetailsMemberInitial.PreferedContactMethod != (_contactDetailsMember.PreferedContactMethod ?? string.Empty));
                    fieldsModified |= (_contactDetailsMemberInitial.PreferedTelephone != (_contactDetailsMember.PreferedTelephone ?? string.Empty));
                    fieldsModified |= (_contactDetailsMemberInitial.TelephoneWork != (_contactDetailsMember.TelephoneWork ?? string.Empty));
                }
                return fieldsModified;
            }
        }

        public override bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                RaisePropertyChanged(nameof(IsEditable));
            }
        }

        #endregion

        #region ctor
        public ContactDetailsPageModel(IMvxNavigationService navigationService, IPolicyClient policyClient) : base(navigationService, policyClient)
        {
            PageTitle = "Contact details";
            // Until the first load narrows it, the picker offers all three number words.
            _preferredContactNumberSource = _preferredContactNumberMapping.Select(kvp => kvp.Value).ToList();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Reloads from the server each time the view appears, so any unsaved edits are replaced by
        /// the stored values.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            var responseData = await LoadCustomerContactDetails(CustomerId.Value);
            // The working copy must be assigned before FillInitialFields and the notifications
            // below, since the properties read it.
            _contactDetailsMember = responseData;
            // A failed load yields null, which leaves the form read-only and makes
            // FillInitialFields store an empty default snapshot.
            IsEditable = (responseData != null) && responseData.IsEditable;
            FillInitialFields(_contactDetailsMember);
            await RaisePropertyChanged(nameof(Email));
            await RaisePropertyChanged(nameof(Mobile));
            await RaisePropertyChanged(nameof(HomeTelephone));
            await RaisePropertyChanged(nameof(WorkTelephone));
            // Runs after the phone properties hold the loaded values. Example: only Mobile is
            // filled and the stored preference is H; the list count 1 differs from 3, so the list
            // becomes [Mobile], and Home is not in it, so the preference is switched to M before
            // PreferredContactNumber is raised.
            SetPreferredContactNumberDisplaySource();
            await RaisePropertyChanged(nameof(PreferredContactNumber));
            await RaisePropertyChanged(nameof(PreferredContactMethod));
            InfoMsg = responseData?.Message;
        }

        #endregion

        #region Protected Methods

        protected override async Task Save()
        {
            // Nothing is sent when any check fails; the messages set by the checks stay on screen.
            if (ValidateModel())
            {
                // Nulls are sent as empty strings, matching how the snapshot stores them.
                var contactDetails = new ContactDetailsUpdateRequest
                {
                    CustomerId = CustomerId.Value,
                    Email = _contactDetailsMember.Email ?? string.Empty,
                    TelephoneMobile = _contactDetailsMember.TelephoneMobile ?? string.Empty,
                    TelephoneWork = _contactDetailsMember.TelephoneWork ?? string.Empty,
                    TelephoneHome = _contactDetailsMember.TelephoneHome ?? string.Empty,
                    PreferedTelephone = _contactDetailsMember.PreferedTelephone ?? string.Empty,
                    PreferedContactMethod = _contactDetailsMember.PreferedContactMethod ?? string.Empty
                };

                var success = await SaveCustomerContactDetails(contactDetails);
                if (success)
                {
                    // Retaking the snapshot from the saved working copy makes
                    // FieldsHaveBeenModified false and lets a later ValidateEmail skip the
                    // confirmation until the email changes again.
                    FillInitialFields(_contactDetailsMember);
                    // The ConfirmEmail setter also raises FieldsHaveBeenModified and clears the
                    // confirmation message.
                    ConfirmEmail = string.Empty;
                    await RaisePropertyChanged(nameof(IsEmailModified));
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The busy state covers only the network call. On failure the base class handles the
        /// failed response, the message is logged and null is returned, which ViewAppeared treats
        /// as having no data.
        /// </summary>
        private async Task<EditContactDetailsDto> LoadCustomerContactDetails(int customerId)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.LoadCustomerContactDetails(customerId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                return response.Entity;
            }

            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling LoadCustomerContactDetails:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// Returns false when the call itself fails; otherwise returns the server's Success flag,
        /// after putting the server's message in InfoMsg even when that flag is false.
        /// </summary>
        private async Task<bool> SaveCustomerContactDetails(ContactDetailsUpdateRequest conatctDetailsRequest)
        {
            await _BusyManager.SetBusy();
            var response = await _policyClient.SaveCustomerContactDetails(conatctDetailsRequest);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
            {
                InfoMsg = response.Entity.Message;
            }
            else
            {
                await ValidateFailedServiceRequest(response);
                _Logger.Error("Error calling SaveCustomerContactDetails:{Message}", response.ResponseMessage);
                return false;
            }
            return response.Entity.Success;
        }

        /// <summary>
        /// Example: a working copy with Email null and TelephoneHome '0123' yields a snapshot with
        /// Email '' and TelephoneHome '0123'. The snapshot is a separate object, so later edits to
        /// the working copy leave it unchanged.
        /// </summary>
        private void FillInitialFields(EditContactDetailsDto contactDetailsMember)
        {
            if (contactDetailsMember == null)
            {
                _contactDetailsMemberInitial = new EditContactDetailsDto();
                return;
            }
            _contactDetailsMemberInitial = new EditContactDetailsDto
            {
                Email = contactDetailsMember.Email ?? string.Empty,
                TelephoneHome = contactDetailsMember.TelephoneHome ?? string.Empty,
                TelephoneMobile = contactDetailsMember.TelephoneMobile ?? string.Empty,
                TelephoneWork = contactDetailsMember.TelephoneWork ?? string.Empty,
                PreferedContactMethod = contactDetailsMember.PreferedContactMethod ?? string.Empty,
                PreferedTelephone = contactDetailsMember.PreferedTelephone ?? string.Empty
            };
        }

        /// <summary>
        /// Validates the model before saving
        /// </summary>
        /// <returns></returns>
        private bool ValidateModel()
        {
            // The &= operator, instead of &&, makes every check run, so all field errors appear
            // together rather than only the first. Errors from an earlier save are cleared first.
            EmailError = null;
            MobileError = null;
            HomeTelephoneError = null;
            WorkTelephoneError = null;
            // The preferred-number check and the format check never flag the same field, since the
            // first fires only on a blank field and the second skips blank ones.
            var isValid = ValidatePreferredContactNumber();
            isValid &= ValidateTelephoneNumberFormat();
            isValid &= ValidateEmail();
            return isValid;
        }

        /// <summary>
        /// Blank numbers pass, because a phone is only required when it is chosen as the preferred
        /// one. Mobile is checked with the mobile-number rule and the home and work numbers with
        /// the landline rule, both string extensions from the imported Strings namespace.
        /// </summary>
        private bool ValidateTelephoneNumberFormat()
        {
            var isValid = true;
            if (!string.IsNullOrWhiteSpace(Mobile) && !Mobile.IsValidMobileNumber())
            {
                isValid = false;
                MobileError = ERROR_TEL_NUMBER_FORMAT;
            }
            if (!string.IsNullOrWhiteSpace(HomeTelephone) && !HomeTelephone.IsValidLandlineNumber())
            {
                isValid = false;
                HomeTelephoneError = ERROR_TEL_NUMBER_FORMAT;
            }
            if (!string.IsNullOrWhiteSpace(WorkTelephone) && !WorkTelephone.IsValidLandlineNumber())
            {
                isValid = false;
                WorkTelephoneError = ERROR_TEL_NUMBER_FORMAT;
            }
            return isValid;
        }

        /// <summary>
        /// Compares the display word, not the API code, so the case labels must match the number
        /// mapping's values; a blank preference passes.
        /// </summary>
        private bool ValidatePreferredContactNumber()
        {
            var isValid = true;
            if (!string.IsNullOrWhiteSpace(PreferredContactNumber))
            {
                switch(PreferredContactNumber)
                {
                    case "Mobile":
                        if (string.IsNullOrWhiteSpace(Mobile))
                        {
                            isValid = false;
                            MobileError = ERROR_PREFERRED_NUMBER_NOT_INPUT;
                        }
                        break;
                    case "Home":
                        if (string.IsNullOrWhiteSpace(HomeTelephone))
                        {
                            isValid = false;
                            HomeTelephoneError = ERROR_PREFERRED_NUMBER_NOT_INPUT;
                        }
                        break;
                    case "Work":
                        if (string.IsNullOrWhiteSpace(WorkTelephone))
                        {
                            isValid = false;
                            WorkTelephoneError = ERROR_PREFERRED_NUMBER_NOT_INPUT;
                        }
                        break;
                }
            }

            return isValid;
        }

        private bool ValidateEmail()
        {
            var isValid = true;
            // An email that has not changed needs no confirmation and no required check. A null
            // working value is treated as empty, so it matches an empty snapshot.
            if ((_contactDetailsMember.Email ?? string.Empty) == _contactDetailsMemberInitial.Email)
            {
                return isValid;
            }

            if ((Email ?? string.Empty) != (ConfirmEmail ?? string.Empty))
            {
                ConfirEmailError = "Incorrect confirm email.";
                isValid = false;
            }

            if (string.IsNullOrEmpty(Email))
            {
                EmailError = ERROR_REQUIRED;
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Clears only the confirmation message; both email setters call it, so the mismatch
        /// message disappears as soon as either field is edited.
        /// </summary>
        private void ClearEmailError()
        {
            ConfirEmailError = string.Empty;
        }

        /// <summary>
        /// Maps the parsed string into a value for the API
        /// </summary>
        /// <param name="value"></param>
        private void SetPreferedContactNumberValue(string value)
        {
            // Reverse lookup by display word, ignoring case, so 'mobile' gives M. When no word
            // matches, FirstOrDefault returns a default pair whose Key is null, which the check
            // below rejects, so unknown input leaves the stored code as it is.
            if (!string.IsNullOrWhiteSpace(value))
            {
                var newValue = _preferredContactNumberMapping
                    .FirstOrDefault(kvp => kvp.Value.Equals(value, System.StringComparison.OrdinalIgnoreCase))
                    .Key;
                // Notifications fire only on a real change, so choosing the current value again
                // does not mark the form as modified.
                if (!string.IsNullOrEmpty(newValue) &&
                    !newValue.Equals(_contactDetailsMember.PreferedTelephone, System.StringComparison.OrdinalIgnoreCase))
                {
                    _contactDetailsMember.PreferedTelephone = newValue;
                    RaisePropertyChanged(nameof(PreferredContactNumber));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                }
            }
        }

        /// <summary>
        /// Maps the parsed string into a value for the API
        /// </summary>
        /// <param name="value"></param>
        private void SetPreferedContactMethodValue(string value)
        {
            // The same reverse lookup against the method table: 'Post' stores M and 'email' stores
            // E.
            var apiValue = string.Empty;
            if (!string.IsNullOrWhiteSpace(value))
            {
                apiValue = _preferredContactMethodMapping
                    .FirstOrDefault(kvp => kvp.Value.Equals(value, System.StringComparison.OrdinalIgnoreCase))
                    .Key;
                if (!string.IsNullOrEmpty(apiValue) &&
                    !apiValue.Equals(_contactDetailsMember.PreferedContactMethod, System.StringComparison.OrdinalIgnoreCase))
                {
                    _contactDetailsMember.PreferedContactMethod = apiValue;
                    RaisePropertyChanged(nameof(PreferredContactMethod));
                    RaisePropertyChanged(nameof(FieldsHaveBeenModified));
                }
            }
        }

        /// <summary>
        /// Example: 'W' gives 'Work'; null, blank or an unknown code such as 'X' gives an empty
        /// string.
        /// </summary>
        private string GetPreferredContactNumberDisplayValue(string initialValue)
        {
            var displayValue = string.Empty;
            if (!string.IsNullOrWhiteSpace(initialValue) &&
                _preferredContactNumberMapping.ContainsKey(initialValue))
            {
                displayValue = _preferredContactNumberMapping[initialValue];
            }

            return displayValue;
        }

        /// <summary>
        /// Same lookup as above against the method table: 'E' gives 'Email' and 'M' gives 'Post'.
        /// </summary>
        private string GetPreferredContactMethodDisplayValue(string initialValue)
        {
            var displayValue = string.Empty;
            if (!string.IsNullOrWhiteSpace(initialValue) &&
                _preferredContactMethodMapping.ContainsKey(initialValue))
            {
                displayValue = _preferredContactMethodMapping[initialValue];
            }

            return displayValue;
        }

        /// <summary>
        /// Called from every phone setter and from ViewAppeared. Collects the words for the filled
        /// numbers in the order Mobile, Home, Work.
        /// </summary>
        private async void SetPreferredContactNumberDisplaySource()
        {

            var contacts = new List<string>();
            var hasMobile = !string.IsNullOrWhiteSpace(Mobile);
            var hasHome = !string.IsNullOrWhiteSpace(HomeTelephone);
            var hasWork = !string.IsNullOrWhiteSpace(WorkTelephone);
            if (hasMobile)
            {
                contacts.Add(_preferredContactNumberMapping["M"]);
            }

            if (hasHome)
            {
                contacts.Add(_preferredContactNumberMapping["H"]);
            }

            if (hasWork)
            {
                contacts.Add(_preferredContactNumberMapping["W"]);
            }

            // The stored list is replaced only when the number of filled phones differs from its
            // current length. Example: with Mobile and Home filled the list is [Mobile, Home];
            // clearing Home gives a count of 1, so the list becomes [Mobile].
            if (contacts.Count != _preferredContactNumberSource.Count)
            {
                // Store the selected preference
                var currentPreferrence = GetPreferredContactNumberDisplayValue(_contactDetailsMember?.PreferedTelephone);
                _preferredContactNumberSource.Clear();
                _preferredContactNumberSource.AddRange(contacts);
                await RaisePropertyChanged(nameof(PreferredContactNumberSource));

                // User has deleted a phone number that was selected as the preference, so resetting the value
                if (!_preferredContactNumberSource.Contains(currentPreferrence))
                {
                    // Continuing the example, a preference of Home is no longer in the list, so it
                    // is replaced by the first filled number, here Mobile.
                    SetPreferredContactNumber(hasMobile, hasHome, hasWork);
                }
            }
        }

        /// <summary>
        /// Chooses in priority order Mobile, then Home, then Work, going through
        /// SetPreferedContactNumberValue so the code is stored and the notifications are raised
        /// only on a real change.
        /// </summary>
        private void SetPreferredContactNumber(bool hasMobile, bool hasHome, bool hasWork)
        {
            if(hasMobile)
            {
                SetPreferedContactNumberValue("Mobile");
            }
            else if (hasHome)
            {
                SetPreferedContactNumberValue("Home");
            }
            else if (hasWork)
            {
                SetPreferedContactNumberValue("Work");
            }
            else
            {
                SetPreferedContactNumberValue(string.Empty);
            }
        }

        #endregion

    }
}
