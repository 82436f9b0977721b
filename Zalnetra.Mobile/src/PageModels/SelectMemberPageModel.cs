/*
 * Lists the members handed over by navigation. When one is picked, stores that member's customer
 * and contract ids in the application context and opens the tabbed menu. Picking works through the
 * SelectedMember setter, which runs the select command. Clearing the selection on each appearance
 * lets the same member be set again after the user returns.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.SecureSettings;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Logging;

namespace Zalnetra.Mobile.PageModels
{
    public class SelectMemberPageModel : BasePageModel<SelectMemberParameter>
    {
        private CustomerDto _selectedMember;
        private List<CustomerDto> _members;
        private ICommand _selectMemberCommand;

        /// <summary>
        /// Setting a non-null member both records it and starts navigation through the command; a
        /// null value only raises the change notification.
        /// </summary>
        public CustomerDto SelectedMember
        {
            get => _selectedMember;
            set
            {
                _selectedMember = value;
                if (value != null)
                {
                    SelectMemberCommand?.Execute(value);
                }
                RaisePropertyChanged(nameof(SelectedMember));
            }
        }

        public List<CustomerDto> Members
        {
            get => _members;
            set
            {
                _members = value;
                RaisePropertyChanged();
            }
        }

        public string Disclaimer => $"Please note that only your details and family members under the age of 16 can be selected. Any members over 16 will need to register in their own right for access.";

        public SelectMemberPageModel(IMvxNavigationService mvxNavigationService, ISecureSettingsManager secureSettingsManager, IMvxLog log)
            : base(mvxNavigationService)
        {
            PageTitle = "Select a Member";

            // With more than one product, the back text points to plan selection.
            if (App.Current.CustomerGlobalSettings.NumberOfProducts > 1)
            {
                BackTextNavBar = "Select Plan";
            }
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        public override void Prepare(SelectMemberParameter parameter)
        {
            base.Prepare(parameter);
            Members = parameter.Members;
            // The back arrow shows when the user came from home or has more than one product.
            IsBackArrowVisible = parameter.NavigateFromHome || App.Current.CustomerGlobalSettings.NumberOfProducts > 1;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Clears the selection without navigating, because the setter runs the command only
            // for a non-null value.
            SelectedMember = null;
        }
        public ICommand SelectMemberCommand
        {
            get
            {
                return _selectMemberCommand ?? (_selectMemberCommand = new MvxCommand<CustomerDto>(ExecuteSelectMemberCommand));
            }
        }

        protected async void ExecuteSelectMemberCommand(CustomerDto member)
        {
            // Both ids are written before navigation starts.
            ApplicationContext.CustomerId = member.CustomerId;
            ApplicationContext.ContractId = member.ContractId;

            await _MvxNavigationService.Navigate<TabbedMenuPageModel>();
        }

    }
}
