/*
 * Turns an opened push notification into navigation state. The constructor subscribes to the push
 * source's opened event. Each payload is flattened, its screen and its integer contract, customer
 * and policy ids are stored on public properties, and a NewMessage type sets NavType to
 * MessagesPageModel and raises OnNavigate. Setting NavType to null clears the three ids.
 */
using Zalnetra.Mobile.Common.PushNotification.Abstractions;
using Zalnetra.Mobile.PageModels.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalnetra.Mobile.Services.PNService
{
    public class PNNavService : IPNNavService
    {
        /// <summary>
        /// Payload keys, matched after any "aps." text is stripped.
        /// </summary>
        private const string TYPE_PN_CONST = "type";
        private const string SCREEN_PN_CONST = "screen";
        private const string CONTRACT_PN_CONST = "contract";
        private const string CUSTOMER_PN_CONST = "customer";
        private const string POLICY_PN_CONST = "policy";

        public event EventHandler<Type> _onNavigate;
        /// <summary>
        /// Adding a handler discards any earlier one, so only the latest subscriber is notified.
        /// </summary>
        public event EventHandler<Type> OnNavigate
        {
            add
            {
                _onNavigate = null;
                _onNavigate += value;
            }
            remove { _onNavigate -= value; }
        }

        public PNNavService(IPushNotification pushNotification)
        {
            _pushNotification = pushNotification;
            // With a null push source nothing is subscribed and the properties stay unset.
            if (_pushNotification != null)
            {
                _pushNotification.OnNotificationOpened += OnNotificationOpened;
            }
        }

        private readonly IPushNotification _pushNotification;
        public string Screen { get; set; }
        public int? ContractId { get; private set; }
        public int? CustomerId { get; private set; }
        public int? PolicyId { get; private set; }

        private Type navType;
        /// <summary>
        /// Setting null clears the three ids but leaves Screen as it was.
        /// </summary>
        public Type NavType
        {
            get => navType;
            set
            {
                navType = value;
                if (navType == null)
                {
                    ContractId = null;
                    CustomerId = null;
                    PolicyId = null;
                }
            }
        }

        private void OnNotificationOpened(object source, PushNotificationResponseEventArgs e)
        {
            var parameters = new Dictionary<string, object>();
            foreach (var obj in e.Data)
            {
                var key = obj.Key;
                // This is a Contains test, not a prefix test, and Replace removes every
                // occurrence, so "aps.alert" becomes "alert". If the payload holds both "aps.x"
                // and "x", the second Add throws ArgumentException.
                if (key.Contains("aps."))
                {
                    key = key.Replace("aps.", "");
                }
                parameters.Add(key, obj.Value);
            }

            // parameters is never null here; an empty payload changes nothing.
            if (parameters != null && parameters.Any())
            {
                if (parameters.ContainsKey(SCREEN_PN_CONST))
                {
                    Screen = parameters[SCREEN_PN_CONST]?.ToString();
                }
                // An absent key keeps the previous id. A present key with a blank, non-integer or
                // out-of-int-range value clears it. Example: "42" gives 42, and "abc" gives null.
                if (parameters.ContainsKey(CONTRACT_PN_CONST))
                {
                    var contractId = parameters[CONTRACT_PN_CONST]?.ToString();
                    if (!string.IsNullOrWhiteSpace(contractId))
                    {
                        if (int.TryParse(contractId, out int val))
                        {
                            ContractId = val;
                        }
                        else
                        {
                            ContractId = null;
                        }
                    }
                    else
                    {
                        ContractId = null;
                    }
                }
                // Same rules as the contract id.
                if (parameters.ContainsKey(CUSTOMER_PN_CONST))
                {
                    var customerId = parameters[CUSTOMER_PN_CONST]?.ToString();
                    if (!string.IsNullOrWhiteSpace(customerId))
                    {
                        if (int.TryParse(customerId, out int val))
                        {
                            CustomerId = val;
                        }
                        else
                        {
                            CustomerId = null;
                        }
                    }
                    else
                    {
                        CustomerId = null;
                    }
                }
                // Same outcome as the contract id, with the blank and parse checks merged into one
                // condition.
                if (parameters.ContainsKey(POLICY_PN_CONST))
                {
                    var policyId = parameters[POLICY_PN_CONST]?.ToString();
                    if (!string.IsNullOrWhiteSpace(policyId) && int.TryParse(policyId, out int val))
                    {
                        PolicyId = val;
                    }
                    else
                    {
                        PolicyId = null;
                    }
                }

                // Only type 2 (NewMessage) navigates; any other or unparsable type leaves the ids
                // and Screen set but raises nothing. The ids are parsed first so they are ready
                // when the handler runs.
                if (parameters.ContainsKey(TYPE_PN_CONST))
                {
                    var screenType = parameters[TYPE_PN_CONST];
                    if (screenType != null && int.TryParse(screenType.ToString(), out int val))
                    {
                        if (val == (int)NotificationType.NewMessage)
                        {
                            // NavType is assigned before the event fires, so the handler can read
                            // it as well as the type passed in the event.
                            NavType = typeof(MessagesPageModel);
                            _onNavigate?.Invoke(this, typeof(MessagesPageModel));
                        }
                    }
                }
            }
        }
    }
}
