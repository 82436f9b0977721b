using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;

namespace Zalnetra.Mobile.Models
{
    /// <summary>
    /// One benefit row of a cash benefit claim: the item picked, its treatment date and, except
    /// for a new baby, the amount typed as text.
    /// </summary>
    public class CashBenefitItemDetailsModel : MvxNotifyPropertyChanged
    {
        private readonly bool _isNewBaby;
        private string _title;
        private string _amountString;
        private double? _amount;
        private string _amountErrorText;
        private DateTime _treatmentDate;
        private string _treatmentDateErrorText;
        private CashBenefitAvailableDto _selectedAvailableItem;
        private bool _canRemove;

        public CashBenefitItemDetailsModel(bool isNewBaby)
        {
            _isNewBaby = isNewBaby;
        }

        public int Id => SelectedAvailableItem?.Id ?? 0;

        public string AmountText { get; set; }

        public string TreatmentDateText { get; set; }

        public IList<CashBenefitAvailableDto> AvailableItems { get; set; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// The text typed; Amount follows it, null when it is not a number.
        /// </summary>
        public string AmountString
        {
            get => _amountString;
            set
            {
                SetProperty(ref _amountString, value);
                AmountErrorText = null;
                Amount = double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) ? amount : (double?)null;
            }
        }

        public double? Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public string AmountErrorText
        {
            get => _amountErrorText;
            set => SetProperty(ref _amountErrorText, value);
        }

        public DateTime TreatmentDate
        {
            get => _treatmentDate;
            set
            {
                SetProperty(ref _treatmentDate, value);
                TreatmentDateErrorText = null;
            }
        }

        public string TreatmentDateErrorText
        {
            get => _treatmentDateErrorText;
            set => SetProperty(ref _treatmentDateErrorText, value);
        }

        public CashBenefitAvailableDto SelectedAvailableItem
        {
            get => _selectedAvailableItem;
            set => SetProperty(ref _selectedAvailableItem, value);
        }

        public bool CanRemove
        {
            get => _canRemove;
            set => SetProperty(ref _canRemove, value);
        }

        public void ClearErrorMsg()
        {
            AmountErrorText = null;
            TreatmentDateErrorText = null;
        }

        /// <summary>
        /// A date must be picked, and an amount above zero typed unless the claim is for a new
        /// baby; each missing value shows its own error.
        /// </summary>
        public bool ValidateData()
        {
            ClearErrorMsg();
            if (TreatmentDate == DateTime.MinValue)
            {
                TreatmentDateErrorText = "Please enter a date.";
            }
            if (!_isNewBaby && !(Amount > 0))
            {
                AmountErrorText = "Please enter an amount.";
            }
            return TreatmentDateErrorText == null && AmountErrorText == null;
        }
    }
}
