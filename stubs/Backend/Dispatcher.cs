// Stands in for the member-services API server's services: each call reads or changes the in-memory store
// (seeded from backend-data.json) from its request, after checking the API key and the member's bearer token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Zalnetra.Backend
{
    /// <summary>
    /// Answers "service/action" calls. A result of null answers 204, an int is a bare status, a byte array a PDF.
    /// </summary>
    public class Dispatcher
    {
        private const int PageSize = 20;

        /// <summary>
        /// The calls made before the member holds an access token.
        /// </summary>
        private static readonly string[] Anonymous =
        {
            "security/login", "security/loginPinOrBiometric", "security/getAccessToken", "security/checkUsername", "security/registrationDpa"
        };

        private static readonly string[] TwoFactor =
        {
            "security/loadLoginTwoFactPinOptions", "security/sendLoginTwoFactorPin", "security/loginTwoFactor"
        };

        /// <summary>
        /// The calls of a sign-up or forgotten-username check, made with the token its identity check (registrationDpa) gave.
        /// </summary>
        private static readonly string[] Registration =
        {
            "security/loadRegistrationSendOptions", "security/registrationSendCode", "security/registrationSendUsername",
            "security/registrationEnterCode", "security/registrationCredentials"
        };

        private readonly string _url;
        private readonly JObject _settings;
        private readonly JObject _store;
        private readonly Dictionary<string, JObject> _accessTokens = new Dictionary<string, JObject>();
        private readonly Dictionary<string, JObject> _refreshTokens = new Dictionary<string, JObject>();

        /// <summary>
        /// Tokens of a log-in waiting for its two-factor code: good for the two-factor calls only.
        /// </summary>
        private readonly Dictionary<string, JObject> _twoFactorTokens = new Dictionary<string, JObject>();

        /// <summary>
        /// Tokens of a log-in with a temporary password: good for changing it only.
        /// </summary>
        private readonly Dictionary<string, JObject> _temporaryTokens = new Dictionary<string, JObject>();

        /// <summary>
        /// Tokens of a sign-up or forgotten-username check, each for a record of the customer whose details matched.
        /// </summary>
        private readonly Dictionary<string, JObject> _registrationTokens = new Dictionary<string, JObject>();
        private readonly Dictionary<string, Func<JObject, JObject, object>> _actions;
        private int _nextId = 99000001;

        public Dispatcher(string url, JObject settings, JObject store)
        {
            _url = url;
            _settings = settings;
            _store = store;
            _actions = new Dictionary<string, Func<JObject, JObject, object>>
            {
                ["security/login"] = (request, member) => LogIn(All("Members").FirstOrDefault(m =>
                    string.Equals(m.Value<string>("Username"), request.Value<string>("Username"), StringComparison.OrdinalIgnoreCase)
                    && m.Value<string>("Password") == request.Value<string>("Password")), true),
                ["security/loginPinOrBiometric"] = (request, member) => Refreshed(request) is JObject known
                    ? LogIn(known, false) : new JObject { ["Status"] = 4, ["Message"] = "Please log in with your username and password." },
                ["security/loadLoginTwoFactPinOptions"] = (request, member) => member["PinOptions"],
                ["security/sendLoginTwoFactorPin"] = (request, member) => Changed(member["PinOptions"].Any(o => JToken.DeepEquals(o["pinOptionId"], request["PinOptionId"])),
                    "Choose how to receive your code."),
                ["security/loginTwoFactor"] = (request, member) => request.Value<string>("Pin") == member.Value<string>("TwoFactorCode")
                    ? LogIn(member, false)
                    : new JObject
                    {
                        ["Status"] = 3, ["Message"] = "The code you entered is not correct.", ["Token"] = _twoFactorTokens.First(t => t.Value == member).Key
                    },
                ["security/getAccessToken"] = (request, member) => Refreshed(request) is JObject known
                    ? new JObject { ["Token"] = Issue(_accessTokens, known) } : (object)401,
                ["security/logout"] = (request, member) => Revoke(member, _accessTokens, _refreshTokens),
                ["security/changePassword"] = (request, member) => ChangePassword(request, member),
                ["security/changeUsername"] = (request, member) => ChangeUsername(request, member),
                ["security/checkUsername"] = (request, member) => Changed(UsernameFree(request.Value<string>("Username"), member), "That username is taken."),
                ["security/loadTwoFactorAuthentication"] = (request, member) => new JObject { ["TwoFactorAuthentication"] = member["TwoFactorAuthentication"] },
                ["security/saveTwoFactorAuthentication"] = (request, member) =>
                {
                    member["TwoFactorAuthentication"] = request["TwoFactorAuthentication"];
                    return Changed(true, null);
                },
                ["security/uploadPushNotificationToken"] = (request, member) =>
                {
                    member["PushHandle"] = request["Handle"];
                    return 200;
                },
                ["security/changeTemporaryPassword"] = (request, member) => ChangeTemporaryPassword(request, member),
                ["security/registrationDpa"] = (request, member) => RegistrationDpa(request),
                ["security/loadRegistrationSendOptions"] = (request, member) => SendOptions(One("Customers", member, "CustomerId")),
                ["security/registrationSendCode"] = (request, member) => SendOption(request, member) != null ? new JObject { ["Token"] = Rotate(member) } : (object)400,
                ["security/registrationEnterCode"] = (request, member) => EnterCode(request, member),
                ["security/registrationCredentials"] = (request, member) => Register(request, member),
                ["security/registrationSendUsername"] = (request, member) => SendUsername(request, member),
                ["policy/loadLoginPolicies"] = (request, member) => new JArray(All("Policies").Where(p => member["PolicyIds"].Values<int>().Contains(p.Value<int>("PolicyId")))),
                ["policy/loadLoginCustomers"] = (request, member) => new JArray(Where("Customers", request, "PolicyId").Select(c => new JObject
                {
                    ["CustomerId"] = c["CustomerId"], ["ContractId"] = c["ContractId"], ["PolicyId"] = c["PolicyId"], ["Name"] = FullName(c)
                })),
                ["policy/loadFairProcessingNotice"] = (request, member) => Where("FairProcessingNotices", request, "PolicyId")
                    .FirstOrDefault(n => !n["AcceptedBy"].Values<string>().Contains(member.Value<string>("Username"))),
                ["policy/saveFairProcessingNoticeCustomer"] = (request, member) => One("FairProcessingNotices", request, "FairProcessingNoticeId") is JObject notice
                    ? Accept(notice, member) : 404,
                ["policy/loadCustomerMembershipCard"] = (request, member) => Card(One("Customers", request, "ContractId")),
                ["policy/loadCustomerDetails"] = (request, member) => One("Customers", request, "CustomerId") ?? (object)404,
                ["policy/loadCustomerName"] = (request, member) => Section(request, "Name"),
                ["policy/loadCustomerDateOfBirth"] = (request, member) => Section(request, "DateOfBirth"),
                ["policy/loadCustomerContactDetails"] = (request, member) => Section(request, "ContactDetails"),
                ["policy/loadCustomerAddress"] = (request, member) => Section(request, "Address"),
                ["policy/loadCustomerClaimBankDetails"] = (request, member) => Section(request, "ClaimBankDetails"),
                ["policy/loadCustomerGpPractice"] = (request, member) => Section(request, "GpPractice"),
                ["policy/saveCustomerName"] = (request, member) => SaveSection(request, "Name"),
                ["policy/saveCustomerDateOfBirth"] = (request, member) => SaveSection(request, "DateOfBirth"),
                ["policy/saveCustomerContactDetails"] = (request, member) => SaveSection(request, "ContactDetails"),
                ["policy/saveCustomerAddress"] = (request, member) => SaveSection(request, "Address"),
                ["policy/saveCustomerClaimBankDetails"] = (request, member) => SaveSection(request, "ClaimBankDetails"),
                ["policy/saveCustomerGpPractice"] = (request, member) => SavePractice(request),
                ["policy/searchAddress"] = (request, member) => All("Addresses").FirstOrDefault(a => Postcode(a["Postcode"]) == Postcode(request["Postcode"])),
                ["policy/searchGpPractice"] = (request, member) => new JArray(Where("GpPractices", request, "PracticeTypeId").Where(p =>
                    (p.Value<string>("Name") + " " + p.Value<string>("Postcode")).IndexOf(request.Value<string>("SearchText") ?? "", StringComparison.OrdinalIgnoreCase) >= 0)),
                ["policy/loadCustomerExclusions"] = (request, member) =>
                {
                    var exclusions = new JArray(Where("Exclusions", request, "ContractId"));
                    return new JObject { ["Exclusions"] = exclusions, ["NoExclusionsText"] = exclusions.Count == 0 ? "You have no personal exclusions." : null };
                },
                ["policy/loadRemoteGpAppointmentRequestDetail"] = (request, member) => GpDetail(request),
                ["policy/loadRemoteGpMessageDetail"] = (request, member) => GpDetail(request),
                ["policy/loadCustomerClaims"] = (request, member) => new JArray(Where("Claims", request, "CustomerId")),
                ["policy/loadCustomerClaim"] = (request, member) => One("Claims", request, "ClaimId") ?? (object)404,
                ["policy/loadCustomerInvoices"] = (request, member) => new JArray(Where("Invoices", request, "ClaimId")),
                ["policy/loadCustomerInvoice"] = (request, member) => One("Invoices", request, "InvoiceId") ?? (object)404,
                ["policy/loadCustomerBenefits"] = (request, member) => new JArray(Where("Benefits", request, "ContractId")),
                ["policy/startClaim"] = (request, member) => StartWording(request),
                ["policy/loadNextState"] = (request, member) => NextState(request),
                ["policy/searchCondition"] = (request, member) => new JArray(All("Conditions").Where(c =>
                    Found(c.Value<string>("Description") + " " + string.Join(" ", c["AliasesOrSynonyms"].Values<string>()), request))),
                ["policy/searchProvider"] = (request, member) => Providers(request, false),
                ["policy/searchProviderES"] = (request, member) => Providers(request, true),
                ["policy/loadZalnetraClaimAvailability"] = (request, member) => PolicyOf(request) ?? (object)404,
                ["policy/getMakeANewClaimAvailability"] = (request, member) => PolicyOf(request) ?? (object)404,
                ["policy/loadRemoteGpDetail"] = (request, member) => PolicyOf(request)?["RemoteGp"] as JObject,
                ["product/loadCallUs"] = (request, member) => PolicyOf(request)?["Phones"] ?? (object)404,
                ["product/loadPolicyLiteratures"] = (request, member) => PolicyOf(request) is JObject policy ? new JObject
                {
                    ["Title"] = "Scheme documents", ["Literatures"] = new JArray(Where("Documents", policy, "PolicyId"))
                } : (object)404,
                ["product/downloadProductLiterature"] = (request, member) => Pdf(One("Documents", request, "ProductLiteratureId")),
                ["communication/downloadDocument"] = (request, member) => Pdf(One("Documents", request, "DocumentId")),
                ["communication/downloadEmailAttachment"] = (request, member) => Pdf(One("Documents", request, "FileName")),
                ["communication/loadEmails"] = (request, member) => Emails(request),
                ["communication/loadEmail"] = (request, member) =>
                {
                    var email = One("Emails", request, "DocumentId");
                    if (email != null)
                    {
                        email["Read"] = true;
                    }

                    return email ?? (object)404;
                },
                ["communication/sendEmail"] = (request, member) => Send(request, "CustomerId", request.Value<string>("Subject"), request.Value<string>("Html")),
                ["communication/sendRemoteGpAppointmentRequest"] = (request, member) => Send(request, "ContractId", "Remote GP appointment request", request.Value<string>("Query")),
                ["communication/sendRemoteGpMessage"] = (request, member) => Send(request, "ContractId", "Message to a remote GP", request.Value<string>("Query")),
                ["cash-benefit/loadSteps"] = (request, member) => new JObject
                {
                    ["CurrentStepIndex"] = _store["CashClaimSteps"].Values<string>().ToList().IndexOf(request.Value<string>("CurrentStep")) + 1,
                    ["TotalNumberOfSteps"] = _store["CashClaimSteps"].Count()
                },
                ["cash-benefit/loadClaimantInformation"] = (request, member) => CashPlanOf(request) is JObject plan ? new JObject
                {
                    ["ImportantInformation"] = plan["ImportantInformation"], ["Messages"] = plan["Messages"],
                    ["FamilyMembers"] = GpDetail(request) is JObject detail ? detail["FamilyMembers"] : null
                } : (object)404,
                ["cash-benefit/saveClaimantInformation"] = (request, member) => StartCashClaim(request),
                ["cash-benefit/loadClaimBankDetails"] = (request, member) => CashPlanOf(request) is JObject plan ? ClaimBankDetails(One("Customers", request, "ContractId"), plan) : (object)404,
                ["cash-benefit/saveClaimBankDetails"] = (request, member) => SaveClaimBankDetails(request),
                ["cash-benefit/loadImportantInformation"] = (request, member) => CashPlanOf(request) is JObject plan
                    ? new JObject { ["Messages"] = plan["ImportantInformationMessages"] } : (object)404,
                ["cash-benefit/loadAvailableBenefits"] = (request, member) => CashPlanOf(request) is JObject plan ? new JObject
                {
                    ["Benefits"] = new JArray(plan["Benefits"].Select(b => new JObject { ["Id"] = b["Id"], ["Name"] = b["Name"], ["TargetStep"] = b["TargetStep"] })),
                    ["ClaimForms"] = new JArray(plan["ClaimForms"].Select(f => new JObject { ["DocumentIdentifier"] = f["DocumentIdentifier"], ["DisplayText"] = f["DisplayText"] })),
                    ["PleaseSelectTheAppropiateClaimFormText"] = plan["PleaseSelectTheAppropiateClaimFormText"]
                } : (object)404,
                ["cash-benefit/loadDentalPrivateVsNhsQuestion"] = (request, member) => CashPlanOf(request) is JObject plan
                    && plan["Benefits"].FirstOrDefault(b => JToken.DeepEquals(b["Id"], request["BenefitId"])) is JObject benefit
                    ? new JObject { ["QuestionText"] = benefit["QuestionText"], ["TargetBenefits"] = benefit["TargetBenefits"] } : (object)404,
                ["cash-benefit/loadCashBenefit"] = (request, member) => CashBenefitDetails(request),
                ["cash-benefit/saveClaim"] = (request, member) => SaveCashClaim(request),
                ["cash-benefit/rules"] = (request, member) => CashRules(One("CashClaims", request, "ClaimId")),
                ["cash-benefit/saveProviderDetails"] = (request, member) => One("CashClaims", request, "ClaimId") != null
                    ? new JObject { ["NextStep"] = "Declaration" } : (object)404,
                ["cash-benefit/loadDeclaration"] = (request, member) => One("CashClaims", request, "ClaimId") is JObject claim && CashPlanOf(claim) is JObject plan
                    ? new JObject { ["DeclarationMessages"] = plan["Declaration"], ["ConfirmTheDeclarationText"] = plan["ConfirmTheDeclarationText"] } : (object)404,
                ["cash-benefit/saveDeclaration"] = (request, member) => SubmitCashClaim(One("CashClaims", request, "ClaimId")),
                ["cash-benefit/confirmation"] = (request, member) => CashConfirmation(request),
                ["cash-benefit/downloadClaimForm"] = (request, member) => ClaimForm(request),
                ["security/uploadAccessToken"] = (request, member) => UploadAccess(One("CashClaims", request, "TransactionId")),
                ["policy/saveFileUpload"] = (request, member) => KeepUploads(One("CashClaims", request, "TransactionId"))
            };
        }

        /// <summary>
        /// Returns the status and the result of a call to the path ("api/environment" or "service/action").
        /// </summary>
        public (int status, object result) Handle(string path, string body, string apiKey, string authorization)
        {
            if (path == "api/environment")
            {
                return apiKey == _settings.Value<string>("ConfigurationApiKey")
                    ? (200, new JObject { ["BaseUrl"] = _url, ["Name"] = _settings["Environment"] })
                    : (403, (object)null);
            }

            if (apiKey != _settings.Value<string>("ApiKey"))
            {
                return (403, null);
            }

            if (!_actions.TryGetValue(path, out var action))
            {
                return (404, null);
            }

            var token = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : "";
            (TwoFactor.Contains(path) ? _twoFactorTokens : Registration.Contains(path) ? _registrationTokens
                : path == "security/changeTemporaryPassword" ? _temporaryTokens : _accessTokens).TryGetValue(token, out var member);
            if (member == null && !Anonymous.Contains(path))
            {
                return (401, null);
            }

            var result = action(string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body), member);
            return result is int status ? (status, null) : (result == null ? 204 : 200, result);
        }

        private IEnumerable<JObject> All(string collection)
        {
            return _store[collection].Children<JObject>();
        }

        /// <summary>
        /// The items whose key equals the request's.
        /// </summary>
        private IEnumerable<JObject> Where(string collection, JObject request, string key)
        {
            return All(collection).Where(item => request[key] != null && JToken.DeepEquals(item[key], request[key]));
        }

        private JObject One(string collection, JObject request, string key)
        {
            return Where(collection, request, key).FirstOrDefault();
        }

        private JObject PolicyOf(JObject request)
        {
            var customer = One("Customers", request, "ContractId");
            return customer == null ? null : One("Policies", customer, "PolicyId");
        }

        private string Issue(Dictionary<string, JObject> tokens, JObject member)
        {
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = member;
            return token;
        }

        private JObject Refreshed(JObject request)
        {
            _refreshTokens.TryGetValue(request.Value<string>("RefreshToken") ?? "", out var member);
            return member;
        }

        /// <summary>
        /// Status 1 with access and refresh tokens; 2 with a two-factor token when the member's log-in asks for a code;
        /// 23 with a temporary-password token while the member's password is a temporary one.
        /// </summary>
        private JObject LogIn(JObject member, bool withPassword)
        {
            if (member == null)
            {
                return new JObject { ["Status"] = 4, ["Message"] = "The username or password you entered is not correct." };
            }

            if (withPassword && member.Value<bool>("TwoFactorAuthentication"))
            {
                return new JObject { ["Status"] = 2, ["Token"] = Issue(_twoFactorTokens, member) };
            }

            Revoke(member, _twoFactorTokens);
            if (member.Value<bool>("TemporaryPassword"))
            {
                return new JObject { ["Status"] = 23, ["Token"] = Issue(_temporaryTokens, member) };
            }

            return new JObject { ["Status"] = 1, ["Token"] = Issue(_accessTokens, member), ["RefreshToken"] = Issue(_refreshTokens, member) };
        }

        private object Revoke(JObject member, params Dictionary<string, JObject>[] kinds)
        {
            foreach (var tokens in kinds)
            {
                foreach (var token in tokens.Where(t => t.Value == member).Select(t => t.Key).ToList())
                {
                    tokens.Remove(token);
                }
            }

            return 200;
        }

        private static JObject Changed(bool success, string message)
        {
            return new JObject { ["Success"] = success, ["Message"] = success ? null : message };
        }

        private object ChangePassword(JObject request, JObject member)
        {
            var right = member.Value<string>("Password") == request.Value<string>("OldPassword");
            if (right)
            {
                member["Password"] = request["Password"];
            }

            return Changed(right, "Your current password is not correct.");
        }

        private bool UsernameFree(string username, JObject member)
        {
            return !All("Members").Any(m => m != member && string.Equals(m.Value<string>("Username"), username, StringComparison.OrdinalIgnoreCase));
        }

        private object ChangeUsername(JObject request, JObject member)
        {
            var free = UsernameFree(request.Value<string>("Username"), member);
            if (free)
            {
                member["Username"] = request["Username"];
            }

            return Changed(free, "That username is taken.");
        }

        /// <summary>
        /// Replaces the temporary password and logs the member in with the new one.
        /// </summary>
        private object ChangeTemporaryPassword(JObject request, JObject member)
        {
            if (request.Value<string>("Password") == member.Value<string>("Password"))
            {
                return new JObject { ["Message"] = "Your new password must not be your temporary password." };
            }

            member["Password"] = request["Password"];
            member.Remove("TemporaryPassword");
            Revoke(member, _temporaryTokens);
            return LogIn(member, false);
        }

        /// <summary>
        /// Matches the customer number, date of birth and postcode to a customer; the token it gives is for that customer.
        /// </summary>
        private object RegistrationDpa(JObject request)
        {
            var customer = One("Customers", request, "CustomerId");
            if (customer == null || customer["DateOfBirth"].Value<DateTime>("DateOfBirth").Date != request.Value<DateTime>("DateOfBirth").Date
                || Postcode(customer["Address"]["Postcode"]) != Postcode(request["Postcode"]))
            {
                return new JObject { ["Message"] = "We could not find a customer with these details. Please check them and try again." };
            }

            return new JObject { ["Token"] = Issue(_registrationTokens, new JObject { ["CustomerId"] = customer["CustomerId"] }) };
        }

        /// <summary>
        /// A new token for the next step of the check; the earlier ones stop working.
        /// </summary>
        private string Rotate(JObject registration)
        {
            Revoke(registration, _registrationTokens);
            return Issue(_registrationTokens, registration);
        }

        /// <summary>
        /// Where the customer's contact details let a code or username be sent, masked: 1 automated voice and 2 SMS to
        /// the mobile, 3 email.
        /// </summary>
        private static JArray SendOptions(JObject customer, string key = "sendOptionId")
        {
            var mobile = (customer["ContactDetails"].Value<string>("TelephoneMobile") ?? "").Replace(" ", "");
            var email = customer["ContactDetails"].Value<string>("Email") ?? "";
            var phone = mobile.Length > 4 ? new string('*', mobile.Length - 4) + mobile.Substring(mobile.Length - 4) : "";
            var texts = new[] { phone, phone, email.Contains("@") ? email.Substring(0, 1) + "****" + email.Substring(email.IndexOf('@')) : "" };
            return new JArray(texts.Select((text, i) => new JObject { [key] = i + 1, ["text"] = text }).Where(o => o.Value<string>("text") != ""));
        }

        private JObject SendOption(JObject request, JObject registration)
        {
            return SendOptions(One("Customers", registration, "CustomerId")).Children<JObject>()
                .FirstOrDefault(o => JToken.DeepEquals(o["sendOptionId"], request["sendOptionId"]));
        }

        private JObject LoginOf(JObject customer)
        {
            return All("Members").FirstOrDefault(m => JToken.DeepEquals(m["CustomerId"], customer["CustomerId"]));
        }

        /// <summary>
        /// Checks the code the backend "sent" (RegistrationCode); a customer who has a log-in already is told so.
        /// </summary>
        private object EnterCode(JObject request, JObject registration)
        {
            if (request.Value<string>("Code") != _store.Value<string>("RegistrationCode"))
            {
                return new JObject { ["Status"] = 3, ["Message"] = "The code you entered is not correct." };
            }

            var customer = One("Customers", registration, "CustomerId");
            if (LoginOf(customer) != null)
            {
                return new JObject { ["Message"] = "You are registered already. Please log in, or use \"Forgotten your details?\"." };
            }

            registration["Verified"] = true;
            var name = customer["Name"];
            return new JObject { ["Token"] = Rotate(registration), ["Username"] = (name.Value<string>("FirstName") + name.Value<string>("Surname")).ToLowerInvariant() };
        }

        /// <summary>
        /// Adds the verified customer's log-in, on the customer's plan.
        /// </summary>
        private object Register(JObject request, JObject registration)
        {
            if (!registration.Value<bool>("Verified"))
            {
                return 401;
            }

            if (!UsernameFree(request.Value<string>("Username"), null))
            {
                return new JObject { ["Message"] = "That username is taken. Please sign up again with another one." };
            }

            var customer = One("Customers", registration, "CustomerId");
            ((JArray)_store["Members"]).Add(new JObject
            {
                ["Username"] = request["Username"], ["Password"] = request["Password"], ["CustomerId"] = customer["CustomerId"],
                ["PolicyIds"] = new JArray(customer["PolicyId"]), ["TwoFactorAuthentication"] = request["TwoFactorAuthentication"],
                ["TwoFactorCode"] = _store["RegistrationCode"], ["PinOptions"] = SendOptions(customer, "pinOptionId")
            });
            Revoke(registration, _registrationTokens);
            return new JObject { ["Message"] = "You are registered. Please log in with your new username and password." };
        }

        /// <summary>
        /// "Sends" the customer's username: files it as a message to the customer.
        /// </summary>
        private object SendUsername(JObject request, JObject registration)
        {
            var option = SendOption(request, registration);
            if (option == null)
            {
                return 400;
            }

            var customer = One("Customers", registration, "CustomerId");
            var login = LoginOf(customer);
            Revoke(registration, _registrationTokens);
            if (login == null)
            {
                return new JObject { ["Message"] = "There is no log-in for these details. Please sign up." };
            }

            ((JArray)_store["Emails"]).Add(new JObject
            {
                ["DocumentId"] = _nextId++, ["PrintJobId"] = 0, ["CustomerId"] = customer["CustomerId"], ["WebFolder"] = "I", ["Read"] = false,
                ["Subject"] = "Your username", ["From"] = "Zalnetra", ["To"] = FullName(customer), ["HasAttachments"] = false, ["SentDate"] = DateTime.Now,
                ["SentBy"] = new[] { "Voice", "SMS", "Email" }[option.Value<int>("sendOptionId") - 1], ["Html"] = $"<p>Your username is {login["Username"]}.</p>",
                ["Attachments"] = new JArray()
            });
            return new JObject();
        }

        private object Accept(JObject notice, JObject member)
        {
            ((JArray)notice["AcceptedBy"]).Add(member["Username"]);
            return 200;
        }

        private static string FullName(JObject customer)
        {
            var name = customer["Name"];
            return string.Join(" ", new[] { "Title", "FirstName", "Surname" }.Select(part => name.Value<string>(part)).Where(part => !string.IsNullOrEmpty(part)));
        }

        private object Card(JObject customer)
        {
            if (customer == null)
            {
                return 404;
            }

            var policy = One("Policies", customer, "PolicyId");
            var card = (JObject)customer["Name"].DeepClone();
            card["CustomerId"] = customer["CustomerId"];
            card["Name"] = FullName(customer);
            card["ProductName"] = policy["Name"];
            card["HealthcarePartnerName"] = policy["HealthcarePartnerName"];
            card["IsProtocol"] = policy["IsProtocol"];
            return card;
        }

        /// <summary>
        /// One part of the customer's details, editable.
        /// </summary>
        private object Section(JObject request, string section)
        {
            var customer = One("Customers", request, "CustomerId");
            if (customer == null)
            {
                return 404;
            }

            var result = (JObject)customer[section].DeepClone();
            result["IsEditable"] = true;
            result["Titles"] = section == "Name" ? _store["Titles"] : null;
            return result;
        }

        /// <summary>
        /// Copies the request's values of the section's fields into the customer's section.
        /// </summary>
        private object SaveSection(JObject request, string section)
        {
            var customer = One("Customers", request, "CustomerId");
            if (customer == null)
            {
                return 404;
            }

            foreach (var field in ((JObject)customer[section]).Properties().Where(p => request[p.Name] != null).ToList())
            {
                field.Value = request[field.Name];
            }

            return Changed(true, null);
        }

        private static string Postcode(JToken postcode)
        {
            return ((string)postcode ?? "").Replace(" ", "").ToUpperInvariant();
        }

        /// <summary>
        /// Makes the practice the request names the customer's GP practice.
        /// </summary>
        private object SavePractice(JObject request)
        {
            var customer = One("Customers", request, "CustomerId");
            var practice = One("GpPractices", request, "PracticeId");
            if (customer == null || practice == null)
            {
                return 404;
            }

            foreach (var field in ((JObject)customer["GpPractice"]).Properties().ToList())
            {
                field.Value = practice[field.Name];
            }

            return Changed(true, null);
        }

        /// <summary>
        /// What a remote GP request needs: the customer's contact details and the family on the same policy.
        /// </summary>
        private object GpDetail(JObject request)
        {
            var customer = One("Customers", request, "ContractId");
            if (customer == null)
            {
                return 404;
            }

            var detail = (JObject)customer["ContactDetails"].DeepClone();
            detail["FamilyMembers"] = new JArray(Where("Customers", customer, "PolicyId").Select(c => new JObject
            {
                ["ContractId"] = c["ContractId"], ["Name"] = FullName(c)
            }));
            return detail;
        }

        /// <summary>
        /// The wording shown before a medical claim, its [claim_phone_number] being the first phone of the customer's plan.
        /// </summary>
        private object StartWording(JObject request)
        {
            var policy = PolicyOf(request);
            if (policy == null)
            {
                return 404;
            }

            var tags = new JArray(new JObject { ["Tag"] = "claim_phone_number", ["Text"] = policy["Phones"][0]["Phone"] });
            return new JArray(All("ClaimStartWording").Select(w => new JObject { ["Text"] = w["Text"], ["Tags"] = tags }));
        }

        /// <summary>
        /// Moves the posted claim context to the state after its current one in ClaimFlow (the first when the current
        /// one is not in it), keeping the answered state in its history. The last state files the claim and carries
        /// its reference.
        /// </summary>
        private object NextState(JObject context)
        {
            var customer = One("Customers", context, "CustomerId");
            if (customer == null)
            {
                return 404;
            }

            var flow = All("ClaimFlow").ToList();
            var current = context["CurrentState"];
            var index = flow.FindIndex(s => JToken.DeepEquals(s["State"], current["State"]));
            if (index >= 0)
            {
                ((JArray)context["StateHistory"]).Add(current);
            }

            var next = flow[index + 1].DeepClone();
            context["CurrentState"] = next;
            context["CurrentStep"] = next["Step"];
            context["TransactionId"] = context.Value<string>("TransactionId") ?? Guid.NewGuid().ToString();
            if (next.Value<bool>("IsEndOfWorkflow"))
            {
                context["Crn"] = FileClaim(customer, context);
            }

            return context;
        }

        /// <summary>
        /// Adds an authorised claim for the customer, for the condition and the provider answered in the context.
        /// </summary>
        private string FileClaim(JObject customer, JObject context)
        {
            var id = _nextId++;
            var reference = "PMI" + (id % 1000).ToString("D3");
            var conceptId = context.SelectTokens("$..Answer.Value.Condition.ConceptId").LastOrDefault();
            ((JArray)_store["Claims"]).Add(new JObject
            {
                ["ClaimId"] = id, ["CustomerId"] = customer["CustomerId"], ["ClaimReference"] = reference, ["StatusDescription"] = "Authorised",
                ["ConditionDescription"] = All("Conditions").FirstOrDefault(c => JToken.DeepEquals(c["ConceptId"], conceptId))?["Description"],
                ["ProviderName"] = context.SelectTokens("$..Answer.Value.Provider.Name").LastOrDefault()
            });
            return reference;
        }

        private static bool Found(string text, JObject request)
        {
            return text.IndexOf(request.Value<string>("SearchText") ?? "", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The providers of the type searched for whose name holds the text; for the ES search only those who treat
        /// the condition sent.
        /// </summary>
        private JArray Providers(JObject request, bool forCondition)
        {
            return new JArray(All("Providers").Where(p => p["SearchTypes"].Values<int>().Contains(request.Value<int>("SearchType"))
                && (!forCondition || p["ConditionIds"].Values<long>().Contains(request.Value<long>("ConditionId")))
                && Found(p.Value<string>("Name"), request)));
        }

        private JArray Emails(JObject request)
        {
            var customers = (request["CustomerIds"] ?? new JArray()).Values<int>().ToList();
            var folders = (request["WebFolders"] ?? new JArray()).Values<string>().ToList();
            var read = request["Read"];
            var page = Math.Max(1, request.Value<int?>("PageNumber") ?? 1);
            return new JArray(All("Emails")
                .Where(e => customers.Contains(e.Value<int>("CustomerId")) && folders.Contains(e.Value<string>("WebFolder"))
                            && (read == null || read.Type == JTokenType.Null || e.Value<bool>("Read") == read.Value<bool>()))
                .OrderByDescending(e => e.Value<DateTime>("SentDate"))
                .Skip((page - 1) * PageSize).Take(PageSize));
        }

        /// <summary>
        /// Files a message the member sent (the "S" folder) for the customer the request names.
        /// </summary>
        private object Send(JObject request, string key, string subject, string html)
        {
            var customer = One("Customers", request, key);
            if (customer == null)
            {
                return 404;
            }

            ((JArray)_store["Emails"]).Add(new JObject
            {
                ["DocumentId"] = _nextId++, ["PrintJobId"] = 0, ["CustomerId"] = customer["CustomerId"], ["WebFolder"] = "S", ["Read"] = true,
                ["Subject"] = subject, ["From"] = FullName(customer), ["To"] = "Zalnetra", ["HasAttachments"] = false,
                ["SentDate"] = DateTime.Now, ["SentBy"] = "App", ["Html"] = html, ["Attachments"] = new JArray()
            });
            return Changed(true, null);
        }

        /// <summary>
        /// A one-page PDF showing the document's text.
        /// </summary>
        private static object Pdf(JObject document)
        {
            if (document == null)
            {
                return 404;
            }

            var text = document.Value<string>("Text").Replace("(", "[").Replace(")", "]");
            var stream = $"BT /F1 18 Tf 72 760 Td ({text}) Tj ET";
            return Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n" +
                "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Contents 4 0 R/Resources<</Font<</F1<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>>>>>>>endobj\n" +
                $"4 0 obj<</Length {stream.Length}>>stream\n{stream}\nendstream endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");
        }

        /// <summary>
        /// The cash plan of the policy whose customer holds the request's contract.
        /// </summary>
        private JObject CashPlanOf(JObject request)
        {
            var customer = One("Customers", request, "ContractId");
            return customer == null ? null : One("CashPlans", customer, "PolicyId");
        }

        /// <summary>
        /// Opens a claim transaction for the claiming member's contract.
        /// </summary>
        private object StartCashClaim(JObject request)
        {
            var customer = One("Customers", request, "ContractId");
            if (customer == null)
            {
                return 404;
            }

            var claim = new JObject
            {
                ["TransactionId"] = Guid.NewGuid().ToString(), ["SessionId"] = request["SessionId"], ["ContractId"] = customer["ContractId"],
                ["CustomerId"] = customer["CustomerId"], ["Uploads"] = new JArray(), ["Receipts"] = new JArray()
            };
            ((JArray)_store["CashClaims"]).Add(claim);
            return new JObject { ["TransactionId"] = claim["TransactionId"] };
        }

        private static string MaskedBankValue(JToken value, string mask, int shown)
        {
            var text = (string)value ?? "";
            return mask + text.Substring(Math.Max(0, text.Length - shown));
        }

        /// <summary>
        /// The customer's claim bank details, masked.
        /// </summary>
        private static JObject ClaimBankDetails(JObject customer, JObject plan)
        {
            var details = customer["ClaimBankDetails"];
            return new JObject
            {
                ["PayablesDetails"] = new JObject
                {
                    ["Sortcode"] = MaskedBankValue(details["Sortcode"], "**-**-", 2), ["AccountNumber"] = MaskedBankValue(details["AccountNumber"], "****", 4),
                    ["AccountName"] = details["AccountName"]
                },
                ["SpeedyOfPaymenyMessage"] = "To pay your claims quickly, we pay them into your bank account.",
                ["UpdateBankDetailsMessage"] = "If these details are wrong, please enter new ones.",
                ["AreTheAboveBankAccounDetailsCorrectMessage"] = "Are the bank account details above correct?",
                ["CanChangePaymentDetails"] = true, ["SkipClaimPaymentStep"] = plan["SkipClaimPaymentStep"]
            };
        }

        /// <summary>
        /// Makes the request's account (8 digits, sort code 6 digits) the customer's claim bank account.
        /// </summary>
        private object SaveClaimBankDetails(JObject request)
        {
            var customer = One("Customers", request, "ContractId");
            if (customer == null)
            {
                return 404;
            }

            var account = request.Value<string>("AccountNumber") ?? "";
            var sortcode = request.Value<string>("Sortcode") ?? "";
            var valid = account.Length == 8 && sortcode.Length == 6 && (account + sortcode).All(char.IsDigit);
            if (valid)
            {
                customer["ClaimBankDetails"] = new JObject { ["Sortcode"] = sortcode, ["AccountNumber"] = account, ["AccountName"] = request["AccountName"] };
            }

            return Changed(valid, "Account number or sortcode is invalid");
        }

        /// <summary>
        /// The plan's claim details page of the request's step.
        /// </summary>
        private object CashBenefitDetails(JObject request)
        {
            var details = CashPlanOf(request)?["Details"].FirstOrDefault(d => JToken.DeepEquals(d["Step"], request["Step"]));
            if (details == null)
            {
                return 404;
            }

            var result = (JObject)details.DeepClone();
            result["AmountText"] = "Amount";
            result["TreatmentDateText"] = "Treatment date";
            return result;
        }

        /// <summary>
        /// Keeps the claimed items on the claim transaction, giving it a claim id; receipts come next.
        /// </summary>
        private object SaveCashClaim(JObject request)
        {
            var claim = All("CashClaims").FirstOrDefault(c => JToken.DeepEquals(c["TransactionId"], request["ClaimTransactionId"]));
            var details = CashBenefitDetails(request) as JObject;
            if (claim == null || details == null)
            {
                return 404;
            }

            claim["ClaimId"] = claim["ClaimId"] ?? _nextId++;
            claim["Title"] = details["Title"];
            claim["Items"] = new JArray(request["SelectedItems"].Select(i => new JObject
            {
                ["ReceiptOrTreatmentDate"] = i["ReceiptOrTreatmentDate"], ["Amount"] = i["Amount"],
                ["Description"] = details["AvailableItems"].First(a => JToken.DeepEquals(a["Id"], i["ItemId"]))["Description"], ["FailedRules"] = new JArray()
            }));
            return new JObject { ["ClaimId"] = claim["ClaimId"], ["ClaimTransactionId"] = claim["TransactionId"], ["NextStep"] = "Rules" };
        }

        /// <summary>
        /// Every item of the claim is valid; the claim waits for its receipts.
        /// </summary>
        private static object CashRules(JObject claim)
        {
            return claim == null ? 404 : (object)new JObject
            {
                ["DateField"] = "Treatment date", ["AmountField"] = "Amount", ["ValidLines"] = claim["Items"],
                ["FailedRules"] = new JObject { ["SelectedItems"] = new JArray() }, ["ClaimWasAuthorised"] = false, ["AllowReceiptsUpload"] = true,
                ["TakePhotoWording"] = "Take photo", ["SelectFromWording"] = "Select from Photos/Files",
                ["SkippedReceiptUploadWording"] = "We still need your receipts to assess your claim. Are you sure you wish to skip this step and send them by post?"
            };
        }

        /// <summary>
        /// Files the declared claim in the claimant's claims list.
        /// </summary>
        private object SubmitCashClaim(JObject claim)
        {
            if (claim == null)
            {
                return 404;
            }

            claim["ClaimReference"] = $"CB{claim["ClaimId"]}";
            ((JArray)_store["Claims"]).Add(new JObject
            {
                ["ClaimId"] = claim["ClaimId"], ["CustomerId"] = claim["CustomerId"], ["ClaimReference"] = claim["ClaimReference"],
                ["StatusDescription"] = "Awaiting processing", ["ConditionDescription"] = claim["Title"], ["ProviderName"] = null
            });
            return 200;
        }

        /// <summary>
        /// The outcome of the request's claim, naming the receipts kept with it; claim id 0 is a paper claim form downloaded.
        /// </summary>
        private object CashConfirmation(JObject request)
        {
            var claim = One("CashClaims", request, "ClaimId");
            if (claim == null)
            {
                return request.Value<int>("ClaimId") != 0 ? 404 : (object)new JObject
                {
                    ["ClaimProcessingInformation"] = new JObject
                    {
                        ["HeaderMessage"] = "Please fill in and sign your claim form, and post it to us with your receipts."
                    }
                };
            }

            var receipts = claim["Receipts"].Values<string>().ToList();
            return new JObject
            {
                ["HeaderMessage"] = $"Your claim reference is {claim["ClaimReference"]}.",
                ["ClaimProcessingInformation"] = new JObject
                {
                    ["HeaderMessage"] = "Your claim will be processed according to the terms and benefits available.",
                    ["Contact"] = new JObject
                    {
                        ["HeaderMessage"] = receipts.Any() ? "Receipts received: " + string.Join(", ", receipts) : "Please post your receipts to us, quoting your claim reference."
                    }
                }
            };
        }

        /// <summary>
        /// The plan's paper claim form, as base64 PDF.
        /// </summary>
        private object ClaimForm(JObject request)
        {
            var form = CashPlanOf(request)?["ClaimForms"].FirstOrDefault(f => JToken.DeepEquals(f["DocumentIdentifier"], request["DocumentIdentifier"]));
            return Pdf(form as JObject) is byte[] bytes
                ? new JObject { ["FileName"] = form.Value<string>("DocumentIdentifier") + ".pdf", ["Bytes"] = Convert.ToBase64String(bytes) }
                : (object)404;
        }

        /// <summary>
        /// A token for the upload service at upload/, good for the claim transaction's receipts.
        /// </summary>
        private object UploadAccess(JObject claim)
        {
            if (claim == null)
            {
                return 404;
            }

            claim["UploadToken"] = Guid.NewGuid().ToString("N");
            return new JObject { ["Token"] = claim["UploadToken"], ["UploadUrl"] = _url + "upload/" };
        }

        /// <summary>
        /// Keeps the files uploaded for the transaction as the claim's receipts.
        /// </summary>
        private object KeepUploads(JObject claim)
        {
            if (claim == null)
            {
                return 404;
            }

            foreach (var upload in claim["Uploads"].ToList())
            {
                ((JArray)claim["Receipts"]).Add(upload["FileName"]);
            }

            return 200;
        }

        /// <summary>
        /// Answers a call to the upload service ("upload/action"), which takes the bearer token of security/uploadAccessToken
        /// in place of the API key and the member's token.
        /// </summary>
        public (int status, object result) Upload(string path, byte[] body, string contentType, string authorization)
        {
            var token = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : "";
            var claim = All("CashClaims").FirstOrDefault(c => c.Value<string>("UploadToken") == token);
            if (claim == null)
            {
                return (401, null);
            }

            if (path == "upload/getValidationContext")
            {
                return (200, _store["UploadRules"]);
            }

            return path == "upload/uploadFiles" ? (200, UploadFiles(claim, body, contentType)) : (404, (object)null);
        }

        /// <summary>
        /// Takes the "files" parts of a multipart/form-data body if the upload rules accept each file's type.
        /// </summary>
        private JObject UploadFiles(JObject claim, byte[] body, string contentType)
        {
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            var boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            var files = new JArray();
            foreach (var part in latin1.GetString(body).Split(new[] { boundary }, StringSplitOptions.None))
            {
                var headerEnd = part.IndexOf("\r\n\r\n");
                if (headerEnd >= 0 && HeaderParameter(part.Substring(0, headerEnd), "name") == "files")
                {
                    var data = latin1.GetBytes(part.Substring(headerEnd + 4, part.Length - headerEnd - 6));
                    files.Add(new JObject { ["FileName"] = HeaderParameter(part.Substring(0, headerEnd), "filename"), ["Size"] = data.Length, ["Data"] = data });
                }
            }

            var rules = _store["UploadRules"];
            var accepted = files.All(f => rules["FileTypes"].Any(t => f.Value<string>("FileName").EndsWith(t.Value<string>("Extension"), StringComparison.OrdinalIgnoreCase)));
            if (accepted)
            {
                claim["Uploads"] = files;
            }

            return new JObject
            {
                ["TransactionId"] = claim["TransactionId"], ["CustomerId"] = claim["CustomerId"], ["FileName"] = string.Join(", ", files.Select(f => f["FileName"])),
                ["StatusId"] = accepted ? 1 : 2, ["ClientId"] = rules["ClientId"],
                ["UploadResultViewModel"] = new JObject
                {
                    ["Success"] = accepted, ["ValidationErrors"] = new JArray(accepted ? new string[0] : new[] { rules.Value<string>("FileTypesMessage") })
                }
            };
        }

        /// <summary>
        /// The value of a parameter ("; name=value", quoted or not) in a part's headers; null if absent.
        /// </summary>
        private static string HeaderParameter(string headers, string name)
        {
            var start = headers.IndexOf("; " + name + "=");
            if (start < 0)
            {
                return null;
            }

            start += name.Length + 3;
            var end = headers.IndexOfAny(new[] { ';', '\r' }, start);
            return headers.Substring(start, (end < 0 ? headers.Length : end) - start).Trim('"');
        }
    }
}
