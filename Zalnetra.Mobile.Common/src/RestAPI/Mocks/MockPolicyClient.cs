/*
 * Supplies fixed policy, claim, customer, benefit and claim-workflow responses for IPolicyClient,
 * used in place of the remote service. All but two methods follow one path: a JSON literal is
 * chosen, turned into the target DTO by the inherited Deserialize, wrapped in a
 * ServiceStatusMessage with DidSucceed set to true, and handed back through a TaskCompletionSource
 * that is completed before the task is returned. Several methods replace a null result from
 * Deserialize with an object built in code, so their Entity is filled even when the literal is
 * blank. The only state read is the three inherited switches, and nothing is written, so methods
 * can be called in any order and repeatedly; the invoice list dates are the one value that changes
 * between calls.
 */
namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    using Newtonsoft.Json;
    using Zalnetra.Mobile.Common.Entities.Policy.Requests;
    using Zalnetra.Mobile.Common.Entities.Policy.Response;
    using Zalnetra.Mobile.Common.Entities.StateMachine;
    using Zalnetra.Mobile.Common.Entities.Upload;
    using Zalnetra.Mobile.Common.RestAPI.Interfaces;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Test double for IPolicyClient that returns fixed sample data instead of calling the service.
    /// Every method reports DidSucceed = true and hands back a task that has already completed, so
    /// awaiting callers continue without delay. Only the HasTwoOrMoreCustomers,
    /// HasTwoOrMoreProducts and HasAccessZalnetraClaim switches change what is returned; every
    /// argument passed in is ignored.
    /// </summary>
    public class MockPolicyClient
        : BaseMockClient, IPolicyClient
    {
        /// <summary>
        /// Returns one UK-style address for any customerId. isEditable is true and message is null,
        /// so screens that gate editing on these fields allow the edit.
        /// </summary>
        public Task<ServiceStatusMessage<EditCustomerAddressDto>> LoadCustomerAddress(int customerId)
        {
            // addressLine4 is an empty string rather than null, so code reading this value must
            // accept a blank last line.
            string json = @"
            {
              ""isForeignAddress"": false,
              ""postcode"": ""ZZ1 1ZZ"",
              ""addressLine1"": ""1 Sample Street"",
              ""addressLine2"": ""SAMPLETOWN"",
              ""addressLine3"": ""Samplecounty"",
              ""addressLine4"": """",
              ""isEditable"": true,
              ""message"": null
            }
            ";

            // The entity comes only from the JSON literal above, so edits to the literal must keep
            // the property names that EditCustomerAddressDto expects.
            EditCustomerAddressDto entity = this.Deserialize<EditCustomerAddressDto>(json);

            // Only DidSucceed and Entity are set, so StatusCode and any other message fields keep
            // their defaults. LoadFairProcessingNotice is the only method here that sets
            // StatusCode. The customerId argument plays no part in the outcome, so no error path
            // in a caller can be reached through this method.
            var serviceStatus = new ServiceStatusMessage<EditCustomerAddressDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            // The result is set before the task is returned, so the task is already complete when
            // the caller receives it. The same pattern is used in every method below.
            var tcs = new TaskCompletionSource<ServiceStatusMessage<EditCustomerAddressDto>>();
            // SetResult is called exactly once on a fresh source. SetResult throws if a result has
            // already been set, so that error cannot occur here.
            tcs.SetResult(serviceStatus);
            // The method is not async, so if Deserialize throws, the exception leaves this call
            // directly instead of arriving as a faulted task. Awaiting the returned task resumes
            // synchronously on the caller's thread because the task has already run to completion.
            return tcs.Task;
        }

        /// <summary>
        /// Returns the same benefit list for any contractId. Every gauge entry starts full, with
        /// remaining equal to limit. For example, Excess has limit 50 and remaining 50, which
        /// matches the text "used £0.00 ... £50.00 remaining".
        /// </summary>
        public Task<ServiceStatusMessage<List<BenefitAdviceTextDto>>> LoadCustomerBenefits(int contractId)
        {
            // Entries with hasGauge false carry limit 0 and remaining 0 and a null gaugeText. This
            // covers the "Unlimited" rows and the final scheme-year row, whose text is also null.
            // Each gaugeText is the limit written as currency, for example 30000 shown as
            // "£30,000.00".
            string json = @"
            [
              {
                ""title"": ""Annual Limit"",
                ""adviceText"": { ""text"": ""You have an annual limit of £30,000.00 per scheme year"" },
                ""gaugeText"": ""£30,000.00"",
                ""hasGauge"": true,
                ""limit"": 30000,
                ""remaining"": 30000
              },
              {
                ""title"": ""Excess"",
                ""adviceText"": { ""text"": ""You have an excess of £50.00 per scheme year, you have used £0.00 of this, and therefore you have £50.00 remaining."" },
                ""gaugeText"": ""£50.00"",
                ""hasGauge"": true,
                ""limit"": 50,
                ""remaining"": 50
              },
              {
                ""title"": ""Specialist consultations & simple tests"",
                ""adviceText"": { ""text"": ""Unlimited"" },
                ""gaugeText"": null,
                ""hasGauge"": false,
                ""limit"": 0,
                ""remaining"": 0
              },
              {
                ""title"": ""Specialist referred complex scans"",
                ""adviceText"": { ""text"": ""Unlimited"" },
                ""gaugeText"": null,
                ""hasGauge"": false,
                ""limit"": 0,
                ""remaining"": 0
              },
              {
                ""title"": ""Private GP referred simple tests"",
                ""adviceText"": { ""text"": ""Unlimited"" },
                ""gaugeText"": null,
                ""hasGauge"": false,
                ""limit"": 0,
                ""remaining"": 0
              },
              {
                ""title"": ""Therapy"",
                ""adviceText"": { ""text"": ""Therapy £500.00 per scheme year"" },
                ""gaugeText"": ""£500.00"",
                ""hasGauge"": true,
                ""limit"": 500,
                ""remaining"": 500
              },
              {
                ""title"": ""Cancer care"",
                ""adviceText"": { ""text"": ""Unlimited"" },
                ""gaugeText"": null,
                ""hasGauge"": false,
                ""limit"": 0,
                ""remaining"": 0
              },
              {
                ""title"": ""psychiatric in-patient treatment"",
                ""adviceText"": { ""text"": ""psychiatric in-patient treatment £10,000.00 per scheme year\r\n\r\nIncluded within this limit you have:\r\n\r\npsychiatric out-patient treatment\r\npsychiatric therapy"" },
                ""gaugeText"": ""£10,000.00"",
                ""hasGauge"": true,
                ""limit"": 10000,
                ""remaining"": 10000
              },
              {
                ""title"": ""NHS hospital cash"",
                ""adviceText"": { ""text"": ""NHS hospital cash £4,500.00 per scheme year"" },
                ""gaugeText"": ""£4,500.00"",
                ""hasGauge"": true,
                ""limit"": 4500,
                ""remaining"": 4500
              },
              {
                ""title"": ""NHS hospital cash (Cancer)"",
                ""adviceText"": { ""text"": ""NHS hospital cash (Cancer) £6,000.00 per scheme year"" },
                ""gaugeText"": ""£6,000.00"",
                ""hasGauge"": true,
                ""limit"": 6000,
                ""remaining"": 6000
              },
              {
                ""title"": ""Your scheme year runs from 01/04/2019 to 31/03/2020"",
                ""adviceText"": { ""text"": null },
                ""gaugeText"": null,
                ""hasGauge"": false,
                ""limit"": 0,
                ""remaining"": 0
              }
            ]
            ";

            // The list keeps the literal's order, with the annual limit first and the scheme-year
            // row last. In the psychiatric in-patient text, each backslash-r backslash-n pair is a
            // JSON escape inside a verbatim C# string, so after deserialization the advice text
            // holds real carriage-return line-feed breaks. A label that shows it must allow
            // several lines.
            List<BenefitAdviceTextDto> entity = this.Deserialize<List<BenefitAdviceTextDto>>(json);

            // Six of the eleven entries have hasGauge true. A gauge fraction of remaining over
            // limit is 1 for each of them, for example 500/500 for Therapy. The five non-gauge
            // entries carry limit 0, so any such division must be guarded by hasGauge or it
            // becomes 0/0.
            var serviceStatus = new ServiceStatusMessage<List<BenefitAdviceTextDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            // Each call creates its own source, so no task object is shared between callers or
            // between repeated calls for the same contract.
            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<BenefitAdviceTextDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns the same claim for any request. Its claimReference matches the first entry
        /// returned by LoadCustomerClaims, so a list-to-detail navigation shows consistent data.
        /// </summary>
        public Task<ServiceStatusMessage<ClaimDetailsDto>> LoadCustomerClaim(ClaimDetailsRequest content)
        {
            // Besides the reference, the status and condition also equal those of the first entry
            // from LoadCustomerClaims. The provider name has no counterpart in that list. Any
            // detail fields missing from the literal keep whatever default the DTO gives them.
            string json = @"
            {
              ""claimReference"": ""FNDVJL"",
              ""statusDescription"": ""Awaiting processing"",
              ""conditionDescription"": ""Sea-boot foot"",
              ""providerName"": ""1/LOWER BROUGHTON MEDICAL PRACTICE""
            }
            ";

            // The request, including any claim it identifies, is never read, so opening any claim
            // from the list shows this one record.
            ClaimDetailsDto entity = this.Deserialize<ClaimDetailsDto>(json);

            var serviceStatus = new ServiceStatusMessage<ClaimDetailsDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            // As elsewhere, the task is complete on return, so a caller's IsCompleted check is
            // already true before it awaits.
            var tcs = new TaskCompletionSource<ServiceStatusMessage<ClaimDetailsDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The account number is already masked, with only the last four digits shown. Screens
        /// therefore receive a display value, not a full number.
        /// </summary>
        public Task<ServiceStatusMessage<EditBankDetailsDto>> LoadCustomerClaimBankDetails(int customerId)
        {
            // The sort code is six digits with no separators, so any grouped display format has to
            // be produced by the caller. isEditable is true and message is null, matching the
            // address response.
            string json = @"
            {
              ""sortcode"": ""000000"",
              ""accountNumber"": ""****0000"",
              ""accountName"": ""Mr F TestoneSU"",
              ""isEditable"": true,
              ""message"": null
            }
            ";

            // SaveCustomerClaimBankDetails does not read its request, so whatever the edit screen
            // sends back, masked or not, is accepted and nothing changes in later loads.
            EditBankDetailsDto entity = this.Deserialize<EditBankDetailsDto>(json);

            var serviceStatus = new ServiceStatusMessage<EditBankDetailsDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<EditBankDetailsDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns 22 claims whatever the request. The claimIds are not in ascending order, and
        /// several claims share a conditionDescription. Any sorting or grouping in the caller is
        /// therefore exercised by this data.
        /// </summary>
        public Task<ServiceStatusMessage<List<CustomerClaimDto>>> LoadCustomerClaims(CustomerDetailsRequest content)
        {
            // Four statusDescription values appear: "Awaiting processing", "Authorised", "Not
            // Authorised" and "Awaiting form". Callers that map status text must handle each of
            // them.
            string json = @"
            [
              {
                ""claimId"": 921969010,
                ""claimReference"": ""FNDVJL"",
                ""statusDescription"": ""Awaiting processing"",
                ""conditionDescription"": ""Sea-boot foot""
              },
              {
                ""claimId"": 921969018,
                ""claimReference"": ""FNDVJC"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Shoulder pain""
              },
              {
                ""claimId"": 921969019,
                ""claimReference"": ""FNDVJB"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921969020,
                ""claimReference"": ""FNDVRG"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hiatal hernia""
              },
              {
                ""claimId"": 921968832,
                ""claimReference"": ""FNDNKM"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968833,
                ""claimReference"": ""FNDNKZ"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968834,
                ""claimReference"": ""FNDNKJ"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968835,
                ""claimReference"": ""FNDNKR"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968837,
                ""claimReference"": ""FNDNKT"",
                ""statusDescription"": ""Not Authorised"",
                ""conditionDescription"": ""Gynaecomastia""
              },
              {
                ""claimId"": 921968840,
                ""claimReference"": ""FNDNKN"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Heavy head""
              },
              {
                ""claimId"": 921968727,
                ""claimReference"": ""FNDNHV"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968781,
                ""claimReference"": ""FNDNVH"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968812,
                ""claimReference"": ""FNDNSF"",
                ""statusDescription"": ""Not Authorised"",
                ""conditionDescription"": ""Genital herpes simplex""
              },
              {
                ""claimId"": 921968813,
                ""claimReference"": ""FNDNSM"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hernia of abdominal cavity""
              },
              {
                ""claimId"": 921968819,
                ""claimReference"": ""FNDNSH"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Hiatal hernia""
              },
              {
                ""claimId"": 921968695,
                ""claimReference"": ""FNDNPC"",
                ""statusDescription"": ""Awaiting processing"",
                ""conditionDescription"": ""Foot pain""
              },
              {
                ""claimId"": 921968696,
                ""claimReference"": ""FNDNPB"",
                ""statusDescription"": ""Awaiting processing"",
                ""conditionDescription"": ""Foot pain""
              },
              {
                ""claimId"": 921968697,
                ""claimReference"": ""FNDNTG"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Foot pain""
              },
              {
                ""claimId"": 921968705,
                ""claimReference"": ""FNDNTH"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Foot pain""
              },
              {
                ""claimId"": 921968706,
                ""claimReference"": ""FNDNTL"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Foot pain""
              },
              {
                ""claimId"": 921968707,
                ""claimReference"": ""FNDNTN"",
                ""statusDescription"": ""Awaiting form"",
                ""conditionDescription"": ""Foot pain""
              },
              {
                ""claimId"": 921968708,
                ""claimReference"": ""FNDNTV"",
                ""statusDescription"": ""Authorised"",
                ""conditionDescription"": ""Backache""
              }
            ]
            ";

            List<CustomerClaimDto> entity = this.Deserialize<List<CustomerClaimDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<CustomerClaimDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<CustomerClaimDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// telephoneMobile is null while the home and work numbers are set. preferedTelephone and
        /// preferedContactMethod hold single-letter codes, which are kept exactly as the service
        /// spells the property names.
        /// </summary>
        public Task<ServiceStatusMessage<EditContactDetailsDto>> LoadCustomerContactDetails(int customerId)
        {
            // Only the email and two of the three telephone fields hold text. The two
            // single-letter preference codes are kept as plain strings, and nothing here maps them
            // to other values.
            string json = @"
            {
              ""email"": ""test-mails@mail.example"",
              ""telephoneHome"": ""01000 000001"",
              ""telephoneWork"": ""01000 000000"",
              ""telephoneMobile"": null,
              ""preferedTelephone"": ""H"",
              ""preferedContactMethod"": ""M"",
              ""isEditable"": true,
              ""message"": null
            }
            ";

            // A JSON null such as telephoneMobile leaves the matching property null on the DTO, so
            // display code has to test for null rather than for blank text.
            EditContactDetailsDto entity = this.Deserialize<EditContactDetailsDto>(json);

            var serviceStatus = new ServiceStatusMessage<EditContactDetailsDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<EditContactDetailsDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// dateOfBirth has no time zone designator, so the kind of the parsed DateTime depends on
        /// the serializer settings used by Deserialize.
        /// </summary>
        public Task<ServiceStatusMessage<EditPolicyCustomerDobDto>> LoadCustomerDateOfBirth(int customerId)
        {
            // The time part is midnight. A display that formats only the date shows the intended
            // day as long as no time zone conversion is applied to the parsed value.
            string json = @"
            {
              ""dateOfBirth"": ""1975-08-21T00:00:00"",
              ""isEditable"": true,
              ""message"": null
            }
            ";

            // The same date string appears in LoadCustomerDetails. Both responses therefore yield
            // equal DateTime values when they are parsed with the same settings.
            EditPolicyCustomerDobDto entity = this.Deserialize<EditPolicyCustomerDobDto>(json);

            var serviceStatus = new ServiceStatusMessage<EditPolicyCustomerDobDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<EditPolicyCustomerDobDto>>();
            // The task's status is already RanToCompletion here, and no cancellation token is
            // taken or observed.
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The sections here repeat the values returned by the individual Load* methods. Each
        /// section carries hasNotification false in place of isEditable and message. Keep the
        /// sections in step with those methods so that the summary and edit screens agree.
        /// </summary>
        public Task<ServiceStatusMessage<PolicyCustomerDetailsDto>> LoadCustomerDetails(CustomerDetailsRequest content)
        {
            // Each nested object fills one section property of PolicyCustomerDetailsDto. A section
            // left out of the literal would leave that property at its default, which is null for
            // a reference type, so screens reading a section would then need a null check.
            string json = @"
            {
              ""name"": {
                ""title"": ""Duke"",
                ""firstName"": ""Benjamin"",
                ""middleName"": ""Nimic"",
                ""surname"": ""Washington"",
                ""hasNotification"": false
              },
              ""dateOfBirth"": {
                ""dateOfBirth"": ""1975-08-21T00:00:00"",
                ""hasNotification"": false
              },
              ""contactDetails"": {
                ""email"": ""test-mails@mail.example"",
                ""telephoneHome"": ""01000 000001"",
                ""telephoneWork"": ""01000 000000"",
                ""telephoneMobile"": null,
                ""preferedTelephone"": ""H"",
                ""preferedContactMethod"": ""M"",
                ""hasNotification"": false
              },
              ""address"": {
                ""isForeignAddress"": false,
                ""postcode"": ""ZZ1 1ZZ"",
                ""addressLine1"": ""1 Sample Street"",
                ""addressLine2"": ""SAMPLETOWN"",
                ""addressLine3"": ""Samplecounty"",
                ""addressLine4"": """",
                ""hasNotification"": false
              },
              ""claimBankDetails"": {
                ""sortcode"": ""000000"",
                ""accountNumber"": ""****0000"",
                ""accountName"": ""Mr F TestoneSU"",
                ""hasNotification"": false
              },
              ""gpPractice"": {
                ""practiceTypeId"": 2,
                ""name"": ""SAMPLE DR"",
                ""postcode"": ""ZZ2 2ZZ"",
                ""addressLine1"": ""SAMPLE SURGERY"",
                ""addressLine2"": ""EXAMPLE HOUSE"",
                ""addressLine3"": ""2 EXAMPLE LANE"",
                ""addressLine4"": ""EXAMPLEVILLE "",
                ""hasNotification"": false
              }
            }
            ";

            // The request object is not read, so every customer chosen through LoadLoginCustomers
            // receives this same profile.
            PolicyCustomerDetailsDto entity = this.Deserialize<PolicyCustomerDetailsDto>(json);

            var serviceStatus = new ServiceStatusMessage<PolicyCustomerDetailsDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PolicyCustomerDetailsDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The JSON literal is blank, so the entity is whatever Deserialize yields for blank input.
        /// Unlike LoadCustomerInvoice, no fallback object is built here.
        /// </summary>
        public Task<ServiceStatusMessage<CustomerExclusionDto>> LoadCustomerExclusions(int contractId)
        {
            // The literal holds only a line break and indentation, not JSON text.
            string json = @"
            ";

            // No null check follows. If Deserialize returns null for whitespace, the message
            // reports success with a null Entity, so callers must check Entity before reading
            // exclusions.
            CustomerExclusionDto entity = this.Deserialize<CustomerExclusionDto>(json);

            // The contractId argument is not used, so every contract gets the same exclusion
            // result.
            var serviceStatus = new ServiceStatusMessage<CustomerExclusionDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<CustomerExclusionDto>>();
            // The completed task carries the possibly empty entity as is, and nothing here turns
            // an empty Entity into a failure.
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns one fixed GP practice for any customerId. The values equal the gpPractice
        /// section of LoadCustomerDetails, with isEditable true and a null message added for the
        /// edit screen.
        /// </summary>
        public Task<ServiceStatusMessage<EditGpPracticeDto>> LoadCustomerGpPractice(int customerId)
        {
            // The fourth address line ends in a trailing space. An equality check against trimmed
            // user input will not match it, and a display that trims will show it without the
            // space.
            string json = @"
            {
              ""practiceTypeId"": 2,
              ""name"": ""SAMPLE DR"",
              ""postcode"": ""ZZ2 2ZZ"",
              ""addressLine1"": ""SAMPLE SURGERY"",
              ""addressLine2"": ""EXAMPLE HOUSE"",
              ""addressLine3"": ""2 EXAMPLE LANE"",
              ""addressLine4"": ""EXAMPLEVILLE "",
              ""isEditable"": true,
              ""message"": null
            }
            ";

            // All four address lines are filled here, while the customer address has an empty
            // fourth line. Layouts therefore receive both a full and a short address from the same
            // data set.
            EditGpPracticeDto entity = this.Deserialize<EditGpPracticeDto>(json);

            var serviceStatus = new ServiceStatusMessage<EditGpPracticeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<EditGpPracticeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Starts from a blank JSON literal. When Deserialize yields null, a minimal invoice with a
        /// placeholder status text and an amount of 10 is returned instead, so the Entity is never
        /// null.
        /// </summary>
        public Task<ServiceStatusMessage<InvoiceDetailsDto>> LoadCustomerInvoice(int invoiceId)
        {
            // Like the other blank literals, this one contains only whitespace, so the fallback
            // below decides the result whenever Deserialize yields null for it.
            string json = @"
            ";

            // var is used because the variable is reassigned in the null branch; its type is
            // InvoiceDetailsDto either way.
            var entity = this.Deserialize<InvoiceDetailsDto>(json);

            // This null check is what lets the blank literal above still produce usable data.
            // Without it, Entity could be null.
            if (entity == null)
            {
                // Only two properties are set, so every other invoice property keeps the value the
                // DTO's constructor leaves. The status text equals the property's own name, and
                // the amount is the double 10.
                entity = new InvoiceDetailsDto
                {
                    InvoiceStatusDescription = "InvoiceStatusDescription",
                    Amount = 10d
                };
            }

            // The invoiceId argument plays no part, so every invoice opened from
            // LoadCustomerInvoices shows this same detail.
            var serviceStatus = new ServiceStatusMessage<InvoiceDetailsDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<InvoiceDetailsDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Starts from a blank JSON literal. When Deserialize yields null, three invoices are built
        /// instead, so the list is never null.
        /// </summary>
        public Task<ServiceStatusMessage<List<CustomerInvoiceDto>>> LoadCustomerInvoices(ClaimInvoicesRequest content)
        {
            // The list that callers see exists only through the null branch below, because the
            // literal carries no JSON.
            string json = @"
            ";

            var entity = this.Deserialize<List<CustomerInvoiceDto>>(json);

            // If Deserialize ever returned a list for this input, even an empty one, the three
            // invoices would not be added and the caller would get that list instead.
            if (entity == null)
            {
                // Only InvoiceDate and ProviderName are set on each invoice. All other properties
                // keep their defaults.
                entity = new List<CustomerInvoiceDto>();
                // All three invoices take DateTime.Now at the moment of the call. Their dates can
                // therefore differ by a few ticks, and they change on every call, so tests should
                // not compare them to fixed values.
                entity.Add(new CustomerInvoiceDto { InvoiceDate = System.DateTime.Now, ProviderName = "Invoice 1" });
                // Each ProviderName carries a numbered label, so the three rows can be told apart
                // on screen. List order is the order of the Add calls, so a sort by date could
                // reorder rows whose ticks differ.
                entity.Add(new CustomerInvoiceDto { InvoiceDate = System.DateTime.Now, ProviderName = "Invoice 2" });
                entity.Add(new CustomerInvoiceDto { InvoiceDate = System.DateTime.Now, ProviderName = "Invoice 3" });
            }

            // The claim selection in the request is ignored, so every claim shows the same three
            // invoices.
            var serviceStatus = new ServiceStatusMessage<List<CustomerInvoiceDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<CustomerInvoiceDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The name field uses the order title, surname, first name. It differs from the separate
        /// name parts, so display code that combines the parts will not reproduce this string.
        /// healthcarePartnerName is null.
        /// </summary>
        public Task<ServiceStatusMessage<CustomerMembershipdCardDto>> LoadCustomerMembershipCard(int contractId)
        {
            // productName and isProtocol equal the first policy returned by LoadLoginPolicies. A
            // card shown after a single-policy login therefore agrees with the policy list.
            string json = @"
            {
              ""customerId"": 920839057,
              ""name"": ""Duke Washington Benjamin"",
              ""title"": ""Duke"",
              ""firstName"": ""Benjamin"",
              ""middleName"": ""Nimic"",
              ""surname"": ""Washington"",
              ""productName"": ""Test Corporation Product"",
              ""healthcarePartnerName"": null,
              ""isProtocol"": true
            }
            ";

            // Because healthcarePartnerName is null in the JSON, the property is null, and the
            // card must be able to render without a partner.
            CustomerMembershipdCardDto entity = this.Deserialize<CustomerMembershipdCardDto>(json);

            var serviceStatus = new ServiceStatusMessage<CustomerMembershipdCardDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            // The contractId argument is not read, so each contract shows this same card.
            var tcs = new TaskCompletionSource<ServiceStatusMessage<CustomerMembershipdCardDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns the name parts for editing, matching the name section of LoadCustomerDetails.
        /// titles is null, so any code that iterates a list of titles from this response must
        /// handle a null collection.
        /// </summary>
        public Task<ServiceStatusMessage<EditPolicyCustomerDto>> LoadCustomerName(int customerId)
        {
            string json = @"
            {
              ""title"": ""Duke"",
              ""firstName"": ""Benjamin"",
              ""middleName"": ""Nimic"",
              ""surname"": ""Washington"",
              ""titles"": null,
              ""isEditable"": true,
              ""message"": null
            }
            ";

            // middleName is filled, so joining title, first, middle and surname gives four words.
            // The membership card's name field has three words in a different order, so the two
            // displays will not match.
            EditPolicyCustomerDto entity = this.Deserialize<EditPolicyCustomerDto>(json);

            var serviceStatus = new ServiceStatusMessage<EditPolicyCustomerDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<EditPolicyCustomerDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Besides succeeding, this sets StatusCode to the HTTP 204 No Content code. Callers that
        /// branch on the status code see a no-content answer, and the Entity comes from a blank
        /// literal.
        /// </summary>
        public Task<ServiceStatusMessage<FairProcessingNoticeDto>> LoadFairProcessingNotice(int policyId)
        {
            // Whitespace only, so the notice content depends entirely on what Deserialize yields;
            // no fallback object is built.
            string json = @"
            ";

            FairProcessingNoticeDto entity = this.Deserialize<FairProcessingNoticeDto>(json);

            // StatusCode is a string, so callers must compare it as text, for example StatusCode
            // == "204", not as a number. DidSucceed is still true together with the no-content
            // code.
            var serviceStatus = new ServiceStatusMessage<FairProcessingNoticeDto>()
            {
                DidSucceed = true,
                Entity = entity,
                StatusCode = "204"
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<FairProcessingNoticeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns the appointment prompt for any contractId, with two family members, an email,
        /// home and mobile numbers, and a null work number.
        /// </summary>
        public Task<ServiceStatusMessage<GpAppointmentDetailDto>> LoadGpAppointmentDetail(int contractId)
        {
            // The familyMembers contractIds and names equal the two customers that
            // LoadLoginCustomers returns when HasTwoOrMoreCustomers is set, so a selected member
            // refers to a contract the login list also holds. With the switch off, only the first
            // of them appears in the login list.
            string json = @"
            {
              ""message"": ""Who is the appointment for?"",
              ""unknownEmailMessage"": ""We do not hold an email address for you. Please update your details."",
              ""unknownContactMethod"": ""We do not hold a telephone number for you. Please update your details."",
              ""email"": ""jdoe@employer.example"",
              ""familyMembers"": [
                {
                  ""contractId"": 15218458,
                  ""name"": ""Mrs Testing Montgomery""
                },
                {
                  ""contractId"": 15218460,
                  ""name"": ""Master Firstname TesttwoSO""
                }
              ],
              ""telephoneHome"": ""01632 960222"",
              ""telephoneWork"": null,
              ""telephoneMobile"": ""07700 900333""
            }
            ";

            // Both unknown-contact texts are filled even though an email and phone numbers are
            // present. The presence of those texts alone therefore does not signal missing contact
            // data.
            GpAppointmentDetailDto entity = this.Deserialize<GpAppointmentDetailDto>(json);

            var serviceStatus = new ServiceStatusMessage<GpAppointmentDetailDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<GpAppointmentDetailDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// HasTwoOrMoreCustomers selects between a two-customer list and a one-customer list. The
        /// first customer is identical in both, so code that picks the first entry behaves the same
        /// under either switch.
        /// </summary>
        public Task<ServiceStatusMessage<List<CustomerDto>>> LoadLoginCustomers(int policyId)
        {
            // json is always replaced by one of the two branches below, so this empty initial
            // value is never deserialized.
            string json = string.Empty;

            // The switch is read on every call, so changing it between calls changes the next
            // result without creating a new client.
            if (HasTwoOrMoreCustomers)
            {
                // The two entries have distinct customerId and contractId values, so code keyed on
                // either field can tell the customers apart.
                json = @"
            [
              {
                ""customerId"": 920387178,
                ""contractId"": 15218458,
                ""name"": ""Mrs Testing Montgomery""
              },
              {
                ""customerId"": 920695789,
                ""contractId"": 15218460,
                ""name"": ""Master Firstname TesttwoSO""
              }
            ]
            ";
            }
            else
            {
                // Count is 1 here against 2 above, so a caller that branches on Count greater than
                // 1 takes different paths under the two settings.
                json = @"
            [
              {
                ""customerId"": 920387178,
                ""contractId"": 15218458,
                ""name"": ""Mrs Testing Montgomery""
              }
            ]
            ";
            }

            // Both branches produce a JSON array, so the target list type is the same whichever
            // branch ran.
            List<CustomerDto> entity = this.Deserialize<List<CustomerDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<CustomerDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<CustomerDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// HasTwoOrMoreProducts selects between two policies and one. The single-policy case is the
        /// first entry of the two-policy case, and it is the one with isProtocol true.
        /// </summary>
        public Task<ServiceStatusMessage<List<LoginPolicyDto>>> LoadLoginPolicies()
        {
            // The empty initial value is overwritten in both branches before Deserialize sees it.
            string json = string.Empty;

            // My secure account has two products
            if (HasTwoOrMoreProducts)
            {
                // Only the second policy has isProtocol false. The two-product setting is
                // therefore the only way this client yields a non-protocol policy, and the
                // membership card always reports true.
                json = @"
            [
              {
                ""policyId"": 920057167,
                ""name"": ""Test Corporation Product"",
                ""isProtocol"": true
              },
              {
                ""policyId"": 920136873,
                ""name"": ""Flexible Health Premier"",
                ""isProtocol"": false
              }
            ]
            ";
            }
            else
            {
                json = @"
            [
              {
                ""policyId"": 920057167,
                ""name"": ""Test Corporation Product"",
                ""isProtocol"": true
              }
            ]
            ";
            }
            

            // No other method here reads a policyId. LoadLoginCustomers and
            // LoadFairProcessingNotice accept one but ignore it, so choosing the second policy
            // changes nothing downstream in this client.
            List<LoginPolicyDto> entity = this.Deserialize<List<LoginPolicyDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<LoginPolicyDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<LoginPolicyDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Uses the same DTO type and data as LoadGpAppointmentDetail; only the question in message
        /// differs.
        /// </summary>
        public Task<ServiceStatusMessage<GpAppointmentDetailDto>> LoadMessageGpDetail(int contractId)
        {
            // Apart from the message question, every field and family member matches
            // LoadGpAppointmentDetail. A change to one literal must be copied to the other to keep
            // the two screens consistent.
            string json = @"
            {
              ""message"": ""Who is the message for?"",
              ""unknownEmailMessage"": ""We do not hold an email address for you. Please update your details."",
              ""unknownContactMethod"": ""We do not hold a telephone number for you. Please update your details."",
              ""email"": ""jdoe@employer.example"",
              ""familyMembers"": [
                {
                  ""contractId"": 15218458,
                  ""name"": ""Mrs Testing Montgomery""
                },
                {
                  ""contractId"": 15218460,
                  ""name"": ""Master Firstname TesttwoSO""
                }
              ],
              ""telephoneHome"": ""01632 960222"",
              ""telephoneWork"": null,
              ""telephoneMobile"": ""07700 900333""
            }
            ";

            // contractId is ignored, so choosing a different family member does not change the
            // response.
            GpAppointmentDetailDto entity = this.Deserialize<GpAppointmentDetailDto>(json);

            var serviceStatus = new ServiceStatusMessage<GpAppointmentDetailDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<GpAppointmentDetailDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Ignores the incoming context and always returns the same step: state 23, step 3, with
        /// one available answer that offers an existing claim. Driving the workflow through this
        /// mock therefore never advances past this question.
        /// </summary>
        public Task<ServiceStatusMessage<StateMachineContextDto>> LoadNextState(StateMachineContextDto content)
        {
            // Every shouldDisplay flag is false and the single answer has empty displayText, so a
            // screen driven only by these flags shows no navigation buttons and must draw the
            // answer from its value object. createdDate has fractional seconds and no offset, and
            // currentStep equals currentState.step.
            string json = @"
            {
  ""customerId"": 920927265,
  ""contractId"": 15581323,
  ""callingEnvironment"": 2,
  ""clientRequestedTargetState"": null,
  ""currentState"": {
    ""question"": {
      ""answer"": null,
      ""availableAnswers"": [
        {
          ""value"": {
            ""claimId"": 922079011,
            ""crn"": ""FVSVBG"",
            ""conditionDescription"": ""Foot pain"",
            ""createdDate"": ""2020-03-10T12:13:02.633"",
            ""newClaim"": false,
            ""status"": 0,
            ""delete"": false,
            ""hasDeleteButton"": false
          },
          ""displayText"": """",
          ""hintText"": """"
        }
      ],
      ""parameters"": [],
      ""questionHint"": """",
      ""questionText"": ""I can see we have taken some details for a similar condition, does this relate to your claim for:"",
      ""questionType"": 12,
      ""questionSummary"": null,
      ""searchHint"": """",
      ""nextButtonText"": null,
      ""backButtonText"": null,
      ""finishButtonText"": null,
      ""signOutButtonText"": null,
      ""submitAnotherClaimButtonText"": null,
      ""shouldDisplayNextButton"": false,
      ""shouldDisplayBackButton"": false,
      ""shouldDisplayFinishButton"": false,
      ""shouldDisplaySignOutButton"": false,
      ""shouldDisplaySubmitAnotherClaimButton"": false,
      ""shouldDisplayGoToMySecureAccountButton"": false
    },
    ""state"": 23,
    ""step"": 3,
    ""isEndOfWorkflow"": false,
    ""hideFromStateHistory"": false
  },
  ""currentStep"": 3,
  ""stateHistory"": null,
  ""transactionId"": ""2acf1ac6-4ecd-45be-9ad1-b45aa512ddeb"",
  ""userId"": ""zalnetra_app"",
  ""crn"": null,
  ""entryPoint"": 3,
  ""useSimplifiedQuestionFlow"": false
}
            ";

            // The incoming context is never merged in. customerId, contractId and transactionId
            // all come from the literal, so they differ from whatever the caller sent.
            StateMachineContextDto entity = this.Deserialize<StateMachineContextDto>(json);

            // stateHistory is null and isEndOfWorkflow is false, so code that walks the history or
            // looks for the end of the flow must cope with a null history and a step that never
            // ends.
            var serviceStatus = new ServiceStatusMessage<StateMachineContextDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<StateMachineContextDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// HasAccessZalnetraClaim switches between a state where PMI claims are available with the
        /// simplified flow and a state where PMI is visible but unavailable. In the unavailable
        /// state, a PMI phone contact is supplied instead.
        /// </summary>
        public Task<ServiceStatusMessage<ZalnetraClaimAvailableDto>> LoadZalnetraClaimAvailability(int contractId)
        {
            // The empty value is replaced in both branches and is never deserialized.
            string json = string.Empty;

            // The switch picks one of two complete literals rather than patching fields. Each
            // branch must therefore list every property it needs, because a key missing from one
            // branch leaves that property at the DTO default.
            if (HasAccessZalnetraClaim)
            {
                // In this branch exactly one of the two flow flags is true, while the other branch
                // sets both to false. pmiProductPhone is null here, so no PMI phone is available
                // when claims are.
                json = @"
            {
              ""isPmiVisible"": true,
              ""isPmiAvailable"": true,
              ""useSimplifiedQuestionFlow"": true,
              ""useComplexQuestionFlow"": false,
              ""pmiProductPhone"": null,
              ""isRemoteGpVisible"": true,
              ""isCashPlanVisible"": true,
              ""cashProductPhone"": {
                ""department"": ""Call us to make a Cash Benefit Claim"",
                ""phone"": ""01000 000151"",
                ""openingHours"": [
                  {
                    ""period"": ""Monday - Friday"",
                    ""hours"": ""8am - 7pm""
                  },
                  {
                    ""period"": ""Saturday"",
                    ""hours"": ""9am - 12pm""
                  }
                ]
              }
            }
            ";
            }
            else
            {
                // This branch has no isRemoteGpVisible key, so that property keeps the DTO's
                // default instead of true. The PMI and cash phone objects here share the same
                // number and the same two opening-hours entries.
                json = @"
            {
              ""isPmiVisible"": true,
              ""isPmiAvailable"": false,
              ""useSimplifiedQuestionFlow"": false,
              ""useComplexQuestionFlow"": false,
              ""pmiProductPhone"": {
                ""department"": ""Claims"",
                ""phone"": ""0300 000 0000"",
                ""openingHours"": [
                  {
                    ""period"": ""Monday - Friday"",
                    ""hours"": ""8am - 7pm""
                  },
                  {
                    ""period"": ""Saturday"",
                    ""hours"": ""9am - 12pm""
                  }
                ]
              },
              ""isCashPlanVisible"": true,
              ""cashProductPhone"": {
                ""department"": ""Call us to make a Cash Benefit Claim"",
                ""phone"": ""0300 000 0000"",
                ""openingHours"": [
                  {
                    ""period"": ""Monday - Friday"",
                    ""hours"": ""8am - 7pm""
                  },
                  {
                    ""period"": ""Saturday"",
                    ""hours"": ""9am - 12pm""
                  }
                ]
              }
            }
            ";
            }

            // Each openingHours entry pairs a period label with an hours string. Both are plain
            // strings, so no times are parsed into numeric values here.
            ZalnetraClaimAvailableDto entity = this.Deserialize<ZalnetraClaimAvailableDto>(json);

            var serviceStatus = new ServiceStatusMessage<ZalnetraClaimAvailableDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<ZalnetraClaimAvailableDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns one message and a remote GP phone number for any contractId. The availability
        /// response sets isRemoteGpVisible to true only in its HasAccessZalnetraClaim branch.
        /// </summary>
        public Task<ServiceStatusMessage<RemoteGpDetailDto>> LoadRemoteGpDetail(int contractId)
        {
            string json = @"
            {
              ""message"": ""Speak to a GP by phone or video, or message a GP, at no extra cost."",
              ""remoteGpPhoneNumber"": ""01632 960111""
            }
            ";

            // The JSON has only two properties, so any other fields on RemoteGpDetailDto keep
            // their defaults.
            RemoteGpDetailDto entity = this.Deserialize<RemoteGpDetailDto>(json);

            var serviceStatus = new ServiceStatusMessage<RemoteGpDetailDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<RemoteGpDetailDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// When Deserialize yields null for the blank literal, a PendingChangeDto with Success =
        /// true is built instead, so saving always appears to succeed. The five Save* methods that
        /// follow use the same rule.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerAddress(CustomerAddressUpdateRequest content)
        {
            // Whitespace only. The new address in content is discarded, so LoadCustomerAddress and
            // LoadCustomerDetails keep returning the original address after this call.
            string json = @"
            ";

            var entity = this.Deserialize<PendingChangeDto>(json);

            // If Deserialize ever returns an object for this input, that object is used as is. Its
            // Success value then comes from the JSON rather than being forced to true.
            if (entity == null)
            {
                // Success is assigned after construction, and any other members of the new object
                // keep their defaults.
                entity = new PendingChangeDto();
                entity.Success = true;
            }

            // DidSucceed on the message and Success on the entity are both true. A caller that
            // checks only one of them still sees success.
            var serviceStatus = new ServiceStatusMessage<PendingChangeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Accepts any sort code and account number, including malformed ones, because content is
        /// not examined. Validation must run before this call to be exercised, and the masked
        /// details from LoadCustomerClaimBankDetails stay unchanged afterwards.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerClaimBankDetails(BankDetailsUpdateRequest content)
        {
            string json = @"
            ";

            var entity = this.Deserialize<PendingChangeDto>(json);

            if (entity == null)
            {
                entity = new PendingChangeDto();
                entity.Success = true;
            }

            var serviceStatus = new ServiceStatusMessage<PendingChangeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Any contact-details save succeeds, even one that clears every telephone number, because
        /// content is never read and nothing is stored.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerContactDetails(ContactDetailsUpdateRequest content)
        {
            string json = @"
            ";

            var entity = this.Deserialize<PendingChangeDto>(json);

            if (entity == null)
            {
                entity = new PendingChangeDto();
                entity.Success = true;
            }

            var serviceStatus = new ServiceStatusMessage<PendingChangeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Any new date of birth is accepted because the request is not inspected.
        /// LoadCustomerDateOfBirth still returns the original date afterwards, since nothing is
        /// stored.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerDateOfBirth(CustomerBirthdateUpdateRequest content)
        {
            string json = @"
            ";

            var entity = this.Deserialize<PendingChangeDto>(json);

            if (entity == null)
            {
                entity = new PendingChangeDto();
                entity.Success = true;
            }

            var serviceStatus = new ServiceStatusMessage<PendingChangeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// No practice is stored, so after a save LoadCustomerGpPractice keeps returning the
        /// original practice with its trailing-space address line.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerGpPractice(GpPracticeUpdateRequest content)
        {
            string json = @"
            ";

            var entity = this.Deserialize<PendingChangeDto>(json);

            if (entity == null)
            {
                entity = new PendingChangeDto();
                entity.Success = true;
            }

            var serviceStatus = new ServiceStatusMessage<PendingChangeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The saved name is discarded, so LoadCustomerName, LoadCustomerDetails and the membership
        /// card keep returning the original name after this call.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveCustomerName(CustomerNameUpdateRequest content)
        {
            string json = @"
            ";

            var entity = this.Deserialize<PendingChangeDto>(json);

            if (entity == null)
            {
                entity = new PendingChangeDto();
                entity.Success = true;
            }

            var serviceStatus = new ServiceStatusMessage<PendingChangeDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns a plain success with no entity for any notice id.
        /// </summary>
        public Task<ServiceStatusMessage> SaveFairProcessingNoticeCustomer(int fairProcessingNoticeId)
        {
            // The notice id is not recorded, so LoadFairProcessingNotice gives the same no-content
            // response before and after this call.
            var serviceStatus = new ServiceStatusMessage()
            {
                DidSucceed = true
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Any postcode gives the same street with house numbers 2 and 4.
        /// </summary>
        public Task<ServiceStatusMessage<AddressSearchResultDto>> SearchAddress(string postcodeToSearch)
        {
            // houseNos holds strings, not numbers, so any sorting is text order. With 2 and 4 that
            // matches numeric order, but a value such as 10 would sort before 2. The result
            // postcode is fixed and does not echo the searched one.
            string json = @"
            {
              ""postcode"": ""ZZ3 3ZZ"",
              ""addressLine1"": ""Example Road"",
              ""addressLine2"": ""SAMPLETOWN"",
              ""addressLine3"": ""Samplecounty"",
              ""addressLine4"": """",
              ""houseNos"": [ ""2"", ""4"" ]
            }
            ";

            // The postcodeToSearch argument is never read, so even an empty or badly formed
            // postcode returns this result with success.
            AddressSearchResultDto entity = this.Deserialize<AddressSearchResultDto>(json);

            var serviceStatus = new ServiceStatusMessage<AddressSearchResultDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<AddressSearchResultDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns the same 50 conditions whatever the search text, so any filtering seen in tests
        /// happens in the caller. "Sea-boot foot" and "Foot pain" are included, which matches
        /// conditions used in the claims and workflow data.
        /// </summary>
        public Task<ServiceStatusMessage<List<ClaimConditionDto>>> SearchCondition(ConditionSearchRequest content)
        {
            // Some entries have an empty findingSites array, and some alias lists contain
            // duplicates, for example "Exostosis of foot" twice. Code that renders these lists
            // must handle both cases.
            string json = @"
            [
              {
                ""conceptId"": 205358006,
                ""description"": ""Split foot"",
                ""findingSites"": [
                  {
                    ""key"": 66019005,
                    ""value"": ""Limb structure (body structure)""
                  },
                  {
                    ""key"": 82680008,
                    ""value"": ""Digit structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Lobster claw foot"",
                  ""Cleft foot"",
                  ""Split foot (disorder)""
                ]
              },
              {
                ""conceptId"": 445308004,
                ""description"": ""Split cord malformation"",
                ""findingSites"": [
                  {
                    ""key"": 25087005,
                    ""value"": ""Structure of nervous system (body structure)""
                  },
                  {
                    ""key"": 2748008,
                    ""value"": ""Spinal cord structure (body structure)""
                  },
                  {
                    ""key"": 60271003,
                    ""value"": ""Neural tube structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Split spinal cord"",
                  ""Split spinal cord malformation"",
                  ""Split spinal cord malformation (disorder)""
                ]
              },
              {
                ""conceptId"": 316019005,
                ""description"": ""Sea-boot foot"",
                ""findingSites"": [],
                ""aliasesOrSynonyms"": [
                  ""Sea-boot foot (disorder)""
                ]
              },
              {
                ""conceptId"": 298143005,
                ""description"": ""Transverse split nail"",
                ""findingSites"": [
                  {
                    ""key"": 72651009,
                    ""value"": ""Nail structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Transverse split nail (finding)""
                ]
              },
              {
                ""conceptId"": 294648008,
                ""description"": ""Influenza split virion vaccine allergy"",
                ""findingSites"": [],
                ""aliasesOrSynonyms"": [
                  ""Influenza split virion vaccine allergy (disorder)""
                ]
              },
              {
                ""conceptId"": 232220000,
                ""description"": ""Split ear lobe"",
                ""findingSites"": [
                  {
                    ""key"": 48800003,
                    ""value"": ""Ear lobule structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Torn ear lobe"",
                  ""Split ear lobe (disorder)""
                ]
              },
              {
                ""conceptId"": 6380005,
                ""description"": ""Inverted pelvis"",
                ""findingSites"": [
                  {
                    ""key"": 12921003,
                    ""value"": ""Pelvic structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Split pelvis"",
                  ""Inverted pelvis (disorder)""
                ]
              },
              {
                ""conceptId"": 249389002,
                ""description"": ""Split frenulum of tongue"",
                ""findingSites"": [
                  {
                    ""key"": 700016008,
                    ""value"": ""Structure of internal part of mouth (body structure)""
                  },
                  {
                    ""key"": 1159005,
                    ""value"": ""Structure of frenulum linguae (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Torn frenulum of tongue"",
                  ""Split frenulum of tongue (finding)""
                ]
              },
              {
                ""conceptId"": 247493001,
                ""description"": ""Splits in nails"",
                ""findingSites"": [
                  {
                    ""key"": 72651009,
                    ""value"": ""Nail structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Nail splitting"",
                  ""Splits in nails (finding)""
                ]
              },
              {
                ""conceptId"": 76398007,
                ""description"": ""Accentuated split of second heart sound, S>2<"",
                ""findingSites"": [
                  {
                    ""key"": 80891009,
                    ""value"": ""Heart structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Accentuated split of second heart sound, S>2< (finding)""
                ]
              },
              {
                ""conceptId"": 44531008,
                ""description"": ""Fixed split of second heart sound"",
                ""findingSites"": [
                  {
                    ""key"": 80891009,
                    ""value"": ""Heart structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Fixed split of second heart sound (finding)""
                ]
              },
              {
                ""conceptId"": 248671001,
                ""description"": ""Physiological split of second heart sound"",
                ""findingSites"": [
                  {
                    ""key"": 80891009,
                    ""value"": ""Heart structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Physiological split of second heart sound (finding)""
                ]
              },
              {
                ""conceptId"": 293112000,
                ""description"": ""Influenza split virion vaccine adverse reaction"",
                ""findingSites"": [],
                ""aliasesOrSynonyms"": [
                  ""Influenza split virion vaccine adverse reaction (disorder)""
                ]
              },
              {
                ""conceptId"": 297142003,
                ""description"": ""Foot swelling"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot swelling"",
                  ""Feet swelling"",
                  ""Swollen foot"",
                  ""Foot swelling (finding)""
                ]
              },
              {
                ""conceptId"": 250994005,
                ""description"": ""Slit-like mitral valve orifice"",
                ""findingSites"": [
                  {
                    ""key"": 91134007,
                    ""value"": ""Mitral valve structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Slit-like mitral valve orifice (disorder)""
                ]
              },
              {
                ""conceptId"": 246864001,
                ""description"": ""Slit lacrimal canaliculus"",
                ""findingSites"": [
                  {
                    ""key"": 32401001,
                    ""value"": ""Lacrimal canaliculus structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Slit lacrimal canaliculus (finding)""
                ]
              },
              {
                ""conceptId"": 249794000,
                ""description"": ""Absent foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Missing foot"",
                  ""Absent foot (finding)""
                ]
              },
              {
                ""conceptId"": 301755001,
                ""description"": ""Ischaemic foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  },
                  {
                    ""key"": 59820001,
                    ""value"": ""Blood vessel structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Ischemic foot"",
                  ""Ischemic foot (disorder)""
                ]
              },
              {
                ""conceptId"": 32730007,
                ""description"": ""Widened split of first heart sound, S>1<"",
                ""findingSites"": [
                  {
                    ""key"": 80891009,
                    ""value"": ""Heart structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Widened split of first heart sound, S>1< (finding)""
                ]
              },
              {
                ""conceptId"": 80884006,
                ""description"": ""Diminished split of second heart sound, S>2<"",
                ""findingSites"": [
                  {
                    ""key"": 80891009,
                    ""value"": ""Heart structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Diminished split of second heart sound, S>2< (finding)""
                ]
              },
              {
                ""conceptId"": 83800001,
                ""description"": ""Reversed split of first heart sound, S>1<"",
                ""findingSites"": [
                  {
                    ""key"": 80891009,
                    ""value"": ""Heart structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Reversed split of first heart sound, S>1< (finding)""
                ]
              },
              {
                ""conceptId"": 229811005,
                ""description"": ""Foot callus"",
                ""findingSites"": [
                  {
                    ""key"": 60496002,
                    ""value"": ""Skin structure of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Callosity on foot"",
                  ""Foot callus (disorder)""
                ]
              },
              {
                ""conceptId"": 49388007,
                ""description"": ""Sprain of foot"",
                ""findingSites"": [
                  {
                    ""key"": 123861005,
                    ""value"": ""Structure of ligament of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot sprain"",
                  ""FSPR - Foot sprain"",
                  ""Sprain of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 461352007,
                ""description"": ""Slit-like coronary artery orifice"",
                ""findingSites"": [
                  {
                    ""key"": 55537005,
                    ""value"": ""Structure of ostium of coronary artery (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Slit-like coronary artery ostium"",
                  ""Slit-like coronary artery orifice (disorder)""
                ]
              },
              {
                ""conceptId"": 102551008,
                ""description"": ""Cramp in foot"",
                ""findingSites"": [
                  {
                    ""key"": 67240005,
                    ""value"": ""Muscle structure of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot cramps"",
                  ""Cramp in foot (finding)""
                ]
              },
              {
                ""conceptId"": 125604000,
                ""description"": ""Injury of foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot injury"",
                  ""Injury of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 95881004,
                ""description"": ""Mycetoma"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  },
                  {
                    ""key"": 127856007,
                    ""value"": ""Skin AND subcutaneous tissue structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Madura foot"",
                  ""Mycetoma of foot"",
                  ""Mycetoma of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 238794007,
                ""description"": ""Ischaemic foot ulcer"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Ischemic foot ulcer"",
                  ""Ischemic foot ulcer (disorder)""
                ]
              },
              {
                ""conceptId"": 309087008,
                ""description"": ""Paraesthesia of foot"",
                ""findingSites"": [
                  {
                    ""key"": 60496002,
                    ""value"": ""Skin structure of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Pins and needles/tingling of foot"",
                  ""Pins and needles/tingling of feet"",
                  ""Paresthesia of foot"",
                  ""Paresthesia of foot (finding)""
                ]
              },
              {
                ""conceptId"": 102576009,
                ""description"": ""Oedema of foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot edema"",
                  ""Foot oedema"",
                  ""Pedal edema"",
                  ""Pedal oedema"",
                  ""Edema of foot"",
                  ""Edema of foot (finding)""
                ]
              },
              {
                ""conceptId"": 95345008,
                ""description"": ""Ulcer of foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot ulcer"",
                  ""Ulcer of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 402234004,
                ""description"": ""Foot eczema"",
                ""findingSites"": [
                  {
                    ""key"": 39937001,
                    ""value"": ""Skin structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Eczema of foot"",
                  ""Foot eczema (disorder)""
                ]
              },
              {
                ""conceptId"": 186397005,
                ""description"": ""Madura foot - actinomycotic"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  },
                  {
                    ""key"": 127856007,
                    ""value"": ""Skin AND subcutaneous tissue structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Actinomycotic madura foot"",
                  ""Actinomycotic mycetoma of foot"",
                  ""Madura foot - actinomycotic (disorder)""
                ]
              },
              {
                ""conceptId"": 47933007,
                ""description"": ""Foot pain"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Foot pain"",
                  ""Feet pain"",
                  ""Foot pain (finding)""
                ]
              },
              {
                ""conceptId"": 234015005,
                ""description"": ""Trench foot"",
                ""findingSites"": [
                  {
                    ""key"": 39937001,
                    ""value"": ""Skin structure (body structure)""
                  },
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Trench foot (disorder)""
                ]
              },
              {
                ""conceptId"": 309256001,
                ""description"": ""Cold foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Cold foot (finding)""
                ]
              },
              {
                ""conceptId"": 238796009,
                ""description"": ""Neuroischaemic foot ulcer"",
                ""findingSites"": [
                  {
                    ""key"": 371304004,
                    ""value"": ""Skin structure of lower extremity (body structure)""
                  },
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Neuroischemic foot ulcer"",
                  ""Neuroischemic foot ulcer (disorder)""
                ]
              },
              {
                ""conceptId"": 402228006,
                ""description"": ""Exogenous foot eczema"",
                ""findingSites"": [
                  {
                    ""key"": 39937001,
                    ""value"": ""Skin structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Exogenous foot dermatitis"",
                  ""Exogenous foot eczema (disorder)""
                ]
              },
              {
                ""conceptId"": 298172006,
                ""description"": ""Foot joint inflamed"",
                ""findingSites"": [
                  {
                    ""key"": 26552008,
                    ""value"": ""Foot joint structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Inflammation of foot joint"",
                  ""Inflammation of foot joints"",
                  ""Foot joint active"",
                  ""Foot joint inflamed (finding)""
                ]
              },
              {
                ""conceptId"": 425772008,
                ""description"": ""Tendinitis of foot"",
                ""findingSites"": [
                  {
                    ""key"": 53870007,
                    ""value"": ""Structure of tendon of foot (body structure)""
                  },
                  {
                    ""key"": 88021003,
                    ""value"": ""Structure of tendon and tendon sheath of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Tendonitis of foot"",
                  ""Tendinitis of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 299653001,
                ""description"": ""Amputated foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Amputated foot (finding)""
                ]
              },
              {
                ""conceptId"": 281497007,
                ""description"": ""Putter foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Putter foot (finding)""
                ]
              },
              {
                ""conceptId"": 410040001,
                ""description"": ""Eumycotic mycetoma of foot"",
                ""findingSites"": [
                  {
                    ""key"": 127856007,
                    ""value"": ""Skin AND subcutaneous tissue structure (body structure)""
                  },
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Mycotic madura foot"",
                  ""Eumycotic madura foot"",
                  ""Eumycotic mycetoma of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 74814004,
                ""description"": ""Contusion of foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Superficial bruising of foot"",
                  ""Contusion of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 186423003,
                ""description"": ""Gas gangrene of foot"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Gas gangrene-foot"",
                  ""Gas gangrene of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 44361004,
                ""description"": ""Furuncle of foot"",
                ""findingSites"": [
                  {
                    ""key"": 60496002,
                    ""value"": ""Skin structure of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Boil of foot"",
                  ""Furuncle of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 274203005,
                ""description"": ""Subungual haematoma, foot"",
                ""findingSites"": [
                  {
                    ""key"": 244200000,
                    ""value"": ""Nail bed of toe (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Subungual hematoma, foot"",
                  ""Subungual hematoma, foot (disorder)""
                ]
              },
              {
                ""conceptId"": 385429006,
                ""description"": ""Osteochondroma of foot"",
                ""findingSites"": [
                  {
                    ""key"": 84167007,
                    ""value"": ""Bone structure of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Exostosis of foot"",
                  ""Exostoses of foot"",
                  ""Exostosis of foot"",
                  ""Osteochondroma of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 203029003,
                ""description"": ""Muscle abscess of foot"",
                ""findingSites"": [
                  {
                    ""key"": 67240005,
                    ""value"": ""Muscle structure of foot (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Muscle abscess-foot"",
                  ""Muscle abscess of foot (disorder)""
                ]
              },
              {
                ""conceptId"": 6077001,
                ""description"": ""Foot-drop"",
                ""findingSites"": [
                  {
                    ""key"": 56459004,
                    ""value"": ""Foot structure (body structure)""
                  }
                ],
                ""aliasesOrSynonyms"": [
                  ""Dropfoot"",
                  ""Footdrop"",
                  ""FD - Foot-drop"",
                  ""Foot-drop (finding)""
                ]
              }
            ]
            ";

            // Several descriptions contain angle brackets, for example the heart-sound entries, so
            // rendering that treats text as markup must escape them. Foot swelling and Foot pain
            // repeat their own description as an alias, so merging descriptions with aliases shows
            // that text twice.
            List<ClaimConditionDto> entity = this.Deserialize<List<ClaimConditionDto>>(json);

            // Nothing in the request, including the search text, reduces the result, so all
            // entries come back on every call in literal order.
            var serviceStatus = new ServiceStatusMessage<List<ClaimConditionDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<ClaimConditionDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Any search gives the same two practices. The two provider searches after it use blank
        /// literals and no fallback, so the Entity is whatever Deserialize yields for blank input,
        /// while DidSucceed is still true.
        /// </summary>
        public Task<ServiceStatusMessage<List<GpPracticeSearchResultDto>>> SearchGpPractice(GpPracticeSearchRequest content)
        {
            // The practices are already in ascending distance order, 1 then 3, so a caller that
            // sorts by distance leaves them unchanged.
            string json = @"
            [
              {
                ""practiceId"": 101,
                ""name"": ""EXAMPLE MEDICAL CENTRE"",
                ""postcode"": ""ZZ3 3ZZ"",
                ""addressLine1"": ""3 EXAMPLE ROAD"",
                ""distance"": 1
              },
              {
                ""practiceId"": 102,
                ""name"": ""SAMPLE HEALTH CENTRE"",
                ""postcode"": ""ZZ4 4ZZ"",
                ""addressLine1"": ""4 SAMPLE AVENUE"",
                ""distance"": 3
              }
            ]
            ";

            // The search request is not read, so these two practices come back even for an empty
            // or unmatched search.
            List<GpPracticeSearchResultDto> entity = this.Deserialize<List<GpPracticeSearchResultDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<GpPracticeSearchResultDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<GpPracticeSearchResultDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The provider request is ignored and no providers are built in code. The Entity that
        /// reaches the caller therefore carries no provider data, while DidSucceed is true.
        /// </summary>
        public Task<ServiceStatusMessage<List<ClaimProviderDto>>> SearchProvider(ProviderSearchRequest content)
        {
            string json = @"
            ";

            List<ClaimProviderDto> entity = this.Deserialize<List<ClaimProviderDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<ClaimProviderDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<ClaimProviderDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The body matches SearchProvider and differs only in its request type, so both provider
        /// searches give the caller the same outcome.
        /// </summary>
        public Task<ServiceStatusMessage<List<ClaimProviderDto>>> SearchProviderES(ProviderEsSearchRequest content)
        {
            string json = @"
            ";

            List<ClaimProviderDto> entity = this.Deserialize<List<ClaimProviderDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<ClaimProviderDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<ClaimProviderDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// The last wording item contains the placeholder [claim_phone_number]. Its tags entry
        /// supplies the replacement text under the matching tag name without brackets. The other
        /// items have null tags, so substitution code must skip null.
        /// </summary>
        public Task<ServiceStatusMessage<List<StartWordingDto>>> StartClaim(int contractId)
        {
            // The bracketed text and the tag name must match exactly apart from the square
            // brackets. For example, replacing "[" + tag + "]" with the tag's text turns the
            // bracketed claim_phone_number into the number given in the same item.
            string json = @"
[
  {
    ""text"": ""You need to know the name of the Specialist or Therapist to whom you have been referred."",
    ""tags"": null
  },
  {
    ""text"": ""We will assess your claim based upon the information you provide."",
    ""tags"": null
  },
  {
    ""text"": ""If your claim is more complex we will ask you to call us to discuss your treatment with one of our clinical experts."",
    ""tags"": null
  },
  {
    ""text"": ""In this BETA version adult members can claim for themselves. To claim for a child dependant, please continue to call the helpdesk on [claim_phone_number]."",
    ""tags"": [
      {
        ""tag"": ""claim_phone_number"",
        ""text"": ""01000 000151""
      }
    ]
  }
]
            ";

            // Items come back in literal order, so the paragraph with the placeholder is last and
            // a list rendering shows four items.
            List<StartWordingDto> entity = this.Deserialize<List<StartWordingDto>>(json);

            var serviceStatus = new ServiceStatusMessage<List<StartWordingDto>>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<StartWordingDto>>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Returns isMakeANewClaimVisible true for any contractId, whatever the
        /// HasAccessZalnetraClaim switch says about claim availability.
        /// </summary>
        public Task<ServiceStatusMessage<MakeANewClaimAvailabilityDto>> GetMakeANewClaimAvailability(int contractId)
        {
            // A single-line literal is used here because the DTO has only one flag. True keeps the
            // "make a new claim" entry visible.
            string json = @"{""isMakeANewClaimVisible"": true}";

            // In the single-line verbatim string, each doubled quote becomes one quote, giving a
            // JSON object with one boolean property.
            MakeANewClaimAvailabilityDto entity = this.Deserialize<MakeANewClaimAvailabilityDto>(json);

            var serviceStatus = new ServiceStatusMessage<MakeANewClaimAvailabilityDto>()
            {
                DidSucceed = true,
                Entity = entity
            };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<MakeANewClaimAvailabilityDto>>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }

        /// <summary>
        /// Any upload is reported as succeeding, and the content is not read.
        /// </summary>
        public Task<ServiceStatusMessage> SaveFileUpload(UploadFileDto content)
        {
            // A generic message with no entity set is returned through the non-generic result
            // type, so callers see only DidSucceed.
            var serviceStatus = new ServiceStatusMessage<MakeANewClaimAvailabilityDto>()
            {
                DidSucceed = true
            };

            // A ServiceStatusMessage of MakeANewClaimAvailabilityDto is accepted by SetResult on
            // this non-generic source, so it must be assignable to ServiceStatusMessage, and the
            // caller receives it typed as the non-generic message.
            var tcs = new TaskCompletionSource<ServiceStatusMessage>();
            tcs.SetResult(serviceStatus);
            return tcs.Task;
        }
    }
}
