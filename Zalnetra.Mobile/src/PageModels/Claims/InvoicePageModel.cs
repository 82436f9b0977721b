/*
 * Shows the details of one customer invoice. Prepare copies the id, date and provider name from
 * the invoice summary passed in by navigation. When the view appears, that id is used to fetch the
 * full invoice details, and their amounts, status and shortfall reasons are copied into bindable
 * properties. Every property setter raises a change notification, even when the value is
 * unchanged. If the fetch fails, the amount, status and reason properties keep whatever values
 * they held.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModels.Base;
using System;

namespace Zalnetra.Mobile.PageModels.Claims
{
    public class InvoicePageModel : BasePageModel<CustomerInvoiceDto>
    {
        /// <summary>
        /// Set in the constructor and used only by LoadCustomerInvoice.
        /// </summary>
        IPolicyClient _policyClient;

        public InvoicePageModel(IMvxNavigationService mvxNavigationService, IPolicyClient policyClient) : base(mvxNavigationService)
        {
            PageTitle = "Invoices";
            _policyClient = policyClient;
        }
        /// <summary>
        /// MvvmCross calls Prepare with the navigation parameter before the view appears, so
        /// _invoiceId is set by the time ViewAppeared reads it; a null parameter would throw here.
        /// </summary>
        public override void Prepare(CustomerInvoiceDto parameter)
        {
            _invoiceId = parameter.InvoiceId;
            InvoiceDate = parameter.InvoiceDate;
            ProviderName = parameter.ProviderName;

        }

        private int _invoiceId;
        
        private DateTime _invoiceDate;
        public DateTime InvoiceDate
        {
            get => _invoiceDate;
            set
            {
                _invoiceDate = value;
                RaisePropertyChanged();
            }
        }

        private string _providerName;

        public string ProviderName
        {
            get => _providerName;
            set
            {
                _providerName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Typed as object, so the binding receives the detail DTO's value as it is, with no
        /// declared numeric type; AmountPaid and CustomerPay follow the same pattern.
        /// </summary>
        private object _invoiceAmount;
        public object InvoiceAmount
        {
            get => _invoiceAmount;
            set
            {
                _invoiceAmount = value;
                RaisePropertyChanged();
            }
        }

        private object _amountPaid;
        public object AmountPaid
        {
            get => _amountPaid;
            set
            {
                _amountPaid = value;
                RaisePropertyChanged();
            }
        }

        private object _customerPay;
        public object CustomerPay
        {
            get => _customerPay;
            set
            {
                _customerPay = value;
                RaisePropertyChanged();
            }
        }

        private string _invoiceStatus;
        public string InvoiceStatus
        {
            get => _invoiceStatus;
            set
            {
                _invoiceStatus = value;
                RaisePropertyChanged();
            }
        }

        private string _shortfallReason;
        public string ShortfallReason
        {
            get => _shortfallReason;
            set
            {
                _shortfallReason = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Here base.ViewAppeared runs before the load, whereas the other page models in this
        /// folder call it after loading.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            var invoice = await LoadCustomerInvoice(_invoiceId);
            if (invoice != null)
            {
                InvoiceAmount = invoice.Amount;
                AmountPaid = invoice.PaidAmount;
                CustomerPay = invoice.ShortfallAmount;
                InvoiceStatus = invoice.InvoiceStatusDescription;

                var reasons = invoice.Reasons;
                // ShortfallReason is assigned only when at least one reason exists; otherwise it
                // keeps its earlier value, which is null on a first visit.
                if (reasons != null && reasons.Any())
                {
                    // Reasons are separated by a blank line, because the format repeats the
                    // newline: ["A", "B"] becomes "A", newline, newline, "B".
                    ShortfallReason = string.Join(string.Format("{0}{0}", Environment.NewLine), reasons);
                }
            }
        }

        private async Task<InvoiceDetailsDto> LoadCustomerInvoice(int invoiceId)
        {
            // The busy state brackets only the client call and is cleared before the response is
            // inspected.
            await _BusyManager.SetBusy();

            var response = await _policyClient.LoadCustomerInvoice(invoiceId);
            await _BusyManager.SetUnBusy();

            if (response.DidSucceed)
                return response.Entity;

            await ValidateFailedServiceRequest(response);

            // Returning null makes ViewAppeared leave all the detail properties untouched.
            _Logger.Error("Error calling LoadCustomerInvoice:{Message}", response.ResponseMessage);
            return null;
        }
    }
}
