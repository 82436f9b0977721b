/*
 * Provides a base for pages that edit a member's details, giving them a policy client, search
 * settings and a save-or-return command. Subclasses report through FieldsHaveBeenModified whether
 * anything changed. That flag decides whether the command saves or simply closes, and whether
 * going back asks the user to confirm losing changes. The generic form adds an empty Prepare for
 * MvvmCross parameters.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Base
{
    public abstract class BasePageModelEditMember<T> : BasePageModelEditMember, IMvxViewModel<T>
    {
        public BasePageModelEditMember(IMvxNavigationService mvxNavigationService, IPolicyClient policyClient) : base(mvxNavigationService, policyClient)
        {
        }

        public virtual void Prepare(T parameter) { }
    }

    public abstract class BasePageModelEditMember : BasePageModel
    {
        protected const string UPDATE_PROCESSING = "Update Proccessing";


        /// <summary>
        /// Protected, so subclasses use the client passed in at construction.
        /// </summary>
        protected IPolicyClient _policyClient;


        /// <summary>
        /// Fixed at 5 and, unlike ThrottleMiliSeconds (500), not overridable.
        /// </summary>
        public int SearchMinLength
        {
            get { return 5; }
        }

        public virtual int ThrottleMiliSeconds { get { return 500; } }


        private string _infoMsg;
        public abstract bool FieldsHaveBeenModified { get; }
        public abstract bool IsEditable { get; set; }
        public string InfoMsg
        {
            get { return _infoMsg; }
            set
            {
                _infoMsg = value;
                // Subclasses compute FieldsHaveBeenModified, so setting InfoMsg also asks bound
                // views to read it again.
                RaisePropertyChanged(() => FieldsHaveBeenModified);
                RaisePropertyChanged(() => InfoMsg);
            }
        }

        public BasePageModelEditMember(IMvxNavigationService mvxNavigationService, IPolicyClient policyClient) : base(mvxNavigationService)
        {
            _policyClient = policyClient;
        }

        private ICommand _saveOrReturnClickCommand;
        public ICommand SaveOrReturnClickCommand
        {
            get
            {
                if (_saveOrReturnClickCommand == null)
                {
                    _saveOrReturnClickCommand = new Command(async () => { await SaveOrReturn(); });
                }
                return _saveOrReturnClickCommand;
            }
        }

        /// <summary>
        /// With changes, only Save runs and the page stays open; without changes, the page closes
        /// through ReturnTo.
        /// </summary>
        private async Task SaveOrReturn()
        {
            if (FieldsHaveBeenModified)
            {
                await Save();
            }
            else
            {
                await ReturnTo();
            }
        }

        protected override async Task ExecuteBackCommand()
        {
            var confirm = true;
            if (FieldsHaveBeenModified)
            {
                // The prompt is skipped when nothing changed; "Yes" discards the changes and
                // closes the page, and "No" keeps it open.
                confirm = await App.Current.MainPage.DisplayAlert("Confirm", "You have made changes. Do you want to cancel these changes?", "Yes", "No");
            }
            if (confirm)
            {
                await _MvxNavigationService.Close(this);
            }
        }

        protected abstract Task Save();

        protected virtual async Task ReturnTo()
        {
            await _MvxNavigationService.Close(this); ;
        }
    }
}
