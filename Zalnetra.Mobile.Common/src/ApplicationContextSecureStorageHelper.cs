/*
 * Keeps the app context fields in memory and mirrors them to Xamarin.Essentials SecureStorage, one
 * text entry per field under keys from Constants.General. LoadContext reads every key back and
 * parses the numbers and flags. SaveContext wipes the whole store and then rewrites every field.
 * ResetContext blanks most fields before saving. Null strings, numbers and flags are all written
 * as empty text: flags read that back as null, and numeric fields are left unset.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Zalnetra.Mobile.Common
{
    public class ApplicationContextSecureStorageHelper : IApplicationContextHelper
    {
        /// <summary>
        /// These defaults hold until LoadContext fills the fields; AllowNotifications starts true,
        /// while the other flags start with no answer.
        /// </summary>
        public ApplicationContextSecureStorageHelper()
        {
            UserName = string.Empty;
            Name = string.Empty;
            ZalnetraToken = string.Empty;
            Pin = string.Empty;
            NextAllowedLoginDateTime = string.Empty;
            PushAppToken = string.Empty;
            IsAuthorized = false;
            AllowNotifications = true;
            AllowBiometricAuth = null;
            IsFairProcessingNoticeAccepted = null;
            IsTemporaryPasswordChanged = null;
        }

        public string Name { get; set; }
        public string UserName { get; set; }
        public string ZalnetraToken { get; set; }
        public string PushAppToken { get; set; }
        public string Pin { get; set; }
        public int FailPinCount { get; set; }
        public int FailLoginAfterIncorrectPinCount { get; set; }
        public string NextAllowedLoginDateTime { get; set; }
        public string LastLoginDateTime { get; set; }
        public int? CustomerLoginId { get; set; }
        public int? CustomerId { get; set; }
        public int? ContractId { get; set; }
        public bool IsAuthorized { get; set; }
        public bool AllowNotifications { get; set; }
        public bool? AllowBiometricAuth { get; set; }
        public bool? IsFairProcessingNoticeAccepted { get; set; }
        public bool? IsTermsAndConditionsAccepted { get; set; }
        public bool? IsTemporaryPasswordChanged { get; set; }
        /// <summary>
        /// Wipes every SecureStorage entry of the app, not just the keys that SaveContext writes;
        /// the properties keep their values.
        /// </summary>
        public void Clear()
        {
            RemoveAll();
        }

        /// <summary>
        /// A key that was never written comes back as null, so string fields can end up null rather
        /// than empty. Numbers parsed with TryParse keep their current value when the text is
        /// missing or not a number. Any exception keeps the fields read so far and skips the rest.
        /// </summary>
        public async void LoadContext()
        {
            try
            {
                UserName = await GetAsync(Constants.General.Username);
                // Matches the text that bool.ToString writes in SaveContext: "True" gives true,
                // and anything else, including a missing key, gives false.
                IsAuthorized = bool.TrueString == await GetAsync(Constants.General.IsAuthorized);
                Name = await GetAsync(Constants.General.NameField);
                ZalnetraToken = await GetAsync(Constants.General.AccountTokenField);
                PushAppToken = await GetAsync(Constants.General.PushTokenField);
                Pin = await GetAsync(Constants.General.PinField);

                if (int.TryParse(await GetAsync(Constants.General.FailPinCountField), out int count))
                {
                    FailPinCount = count;
                }

                if (int.TryParse(await GetAsync(Constants.General.FailLoginAfterIncorrectPinCount), out int attempt))
                {
                    FailLoginAfterIncorrectPinCount = attempt;
                }

                NextAllowedLoginDateTime = await GetAsync(Constants.General.NextAllowedLoginDateTime);

                if (int.TryParse(await GetAsync(Constants.General.CustomerLoginIdField), out int customerLoginId))
                {
                    CustomerLoginId = customerLoginId;
                }
                if (int.TryParse(await GetAsync(Constants.General.CustomerIdField), out int customerId))
                {
                    CustomerId = customerId;
                }
                if (int.TryParse(await GetAsync(Constants.General.ContractIdField), out int contractId))
                {
                    ContractId = contractId;
                }

                LastLoginDateTime = await GetAsync(Constants.General.LastLoginDateTime);

                // A missing key keeps the constructor default, true.
                AllowNotifications = (await GetAsync(Constants.General.AllowNotifications)).ToNullable<bool>() ?? true;
                // ToNullable turns empty or unparsable text into null, so a flag that was saved as
                // null comes back as unanswered.
                AllowBiometricAuth = (await GetAsync(Constants.General.AllowBiometricAuth)).ToNullable<bool>();
                IsFairProcessingNoticeAccepted = (await GetAsync(Constants.General.IsFairProcessingAccepted)).ToNullable<bool>();
                IsTermsAndConditionsAccepted = (await GetAsync(Constants.General.IsTermsAndConditionsAccepted)).ToNullable<bool>();
                IsTemporaryPasswordChanged = (await GetAsync(Constants.General.IsTemporaryPasswordChanged)).ToNullable<bool>();

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Order matters: the fields are blanked first, so the save that follows writes the blank
        /// state over the whole store.
        /// </summary>
        public void ResetContext()
        {
            ResetContextFields();
            SaveContext();
        }

        public async void SaveContext()
        {
            // Removing everything first means the store ends up holding only the keys written
            // below. If a write fails, the catch leaves the later keys absent until the next save.
            Clear();

            try
            {
                await SetAsync(Constants.General.Username, UserName);
                await SetAsync(Constants.General.NameField, Name);
                await SetAsync(Constants.General.AccountTokenField, ZalnetraToken);
                await SetAsync(Constants.General.IsAuthorized, IsAuthorized.ToString());
                await SetAsync(Constants.General.PinField, Pin);
                await SetAsync(Constants.General.FailPinCountField, FailPinCount.ToString());
                await SetAsync(Constants.General.FailLoginAfterIncorrectPinCount, FailLoginAfterIncorrectPinCount.ToString());
                await SetAsync(Constants.General.NextAllowedLoginDateTime, NextAllowedLoginDateTime);
                await SetAsync(Constants.General.LastLoginDateTime, LastLoginDateTime);
                // ToString on a nullable with no value gives empty text. For example, a null
                // CustomerLoginId is stored as "" and LoadContext's TryParse then skips it.
                await SetAsync(Constants.General.CustomerLoginIdField, CustomerLoginId.ToString());
                await SetAsync(Constants.General.CustomerIdField, CustomerId.ToString());
                await SetAsync(Constants.General.ContractIdField, ContractId.ToString());
                await SetAsync(Constants.General.AllowNotifications, AllowNotifications.ToString());
                await SetAsync(Constants.General.AllowBiometricAuth, AllowBiometricAuth.ToString());
                await SetAsync(Constants.General.IsFairProcessingAccepted, IsFairProcessingNoticeAccepted.ToString());
                await SetAsync(Constants.General.IsTemporaryPasswordChanged, IsTemporaryPasswordChanged.ToString());
                await SetAsync(Constants.General.IsTermsAndConditionsAccepted, IsTermsAndConditionsAccepted.ToString());
                await SetAsync(Constants.General.PushTokenField, PushAppToken);



            }
            catch (Exception) { }
        }

        public void SavePushToken()
        {

        }


        /// <summary>
        /// FailLoginAfterIncorrectPinCount, ContractId, PushAppToken, AllowNotifications and
        /// IsTemporaryPasswordChanged are not touched, so they survive ResetContext and are saved
        /// again.
        /// </summary>
        private void ResetContextFields()
        {
            UserName = string.Empty;
            Name = string.Empty;
            ZalnetraToken = string.Empty;
            Pin = string.Empty;
            FailPinCount = 0;
            NextAllowedLoginDateTime = string.Empty;
            LastLoginDateTime = string.Empty;
            CustomerLoginId = null;
            IsAuthorized = false;
            AllowBiometricAuth = null;
            IsTermsAndConditionsAccepted = null;
            IsFairProcessingNoticeAccepted = null;
            CustomerId = null;
        }

        #region Secure Storage Methods
        private Task<string> GetAsync(string key)
        {
            return SecureStorage.GetAsync(key);
        }

        private Task SetAsync(string key, string value)
        {
            // SecureStorage is given empty text in place of null, which is why empty text means no
            // value throughout this class.
            return SecureStorage.SetAsync(key, value ?? string.Empty);
        }

        private bool Remove(string key)
        {
            return SecureStorage.Remove(key);
        }

        private void RemoveAll()
        {
            SecureStorage.RemoveAll();
        }
        #endregion
    }
}
