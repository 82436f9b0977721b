/*
 * Provides a base for pages that edit login details through one button that saves first and closes
 * afterwards. The command runs a two-step flow: while Saved is false it validates and calls the
 * subclass's Save, storing the result in Saved; once Saved is true, the same command closes the
 * page. The generic form adds an empty Prepare for MvvmCross navigation parameters.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.RestAPI;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Base
{
    public abstract class BasePageModelChangeLoginDetails<T> : BasePageModelChangeLoginDetails, IMvxViewModel<T>
    {
        public BasePageModelChangeLoginDetails(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }

        public virtual void Prepare(T parameter) { }
    }

    public abstract class BasePageModelChangeLoginDetails : BasePageModel
    {
        private bool _saved;
        /// <summary>
        /// Subclasses compute this, and it has no change notification of its own, so ViewAppeared
        /// raises it to refresh bindings.
        /// </summary>
        public abstract bool SaveEnabled { get; }
        private string _errorInfo;
        public bool Saved
        {
            get =>_saved;
            set
            {
                _saved = value;
                RaisePropertyChanged(() => Saved);
            }
        }

        public string ErrorInfo
        {
            get => _errorInfo;
            set
            {
                _errorInfo = value;
                RaisePropertyChanged(() => ErrorInfo);
            }
        }
        public BasePageModelChangeLoginDetails(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }

        public override void ViewAppeared()
        {
            RaisePropertyChanged(()=>SaveEnabled);
            base.ViewAppeared();
        }
        private ICommand _saveOrReturnCommand;


        public ICommand SaveOrReturnCommand
        {
            get
            {
                if (_saveOrReturnCommand == null)
                {
                    // Created on first access and reused afterwards.
                    _saveOrReturnCommand = new MvxAsyncCommand(async () => { await SaveOrReturnClick(); });
                }

                return _saveOrReturnCommand;
            }
        }

        private async Task SaveOrReturnClick()
        {
            ///If no saved, call to save function
            if (!Saved)
            {
                //This function checks fieldValidation
                if (Validation())
                {
                    // A false result leaves Saved false, so the next tap tries to save again
                    // instead of closing.
                    Saved = await Save();
                }
            }
            else
            { // If "Saved" then return
                await ReturnTo();
            }
        }

        /// <summary>
        /// Overridable; returning false stops the save and leaves Saved unchanged.
        /// </summary>
        protected virtual bool Validation()
        {
            return true;
        }

        protected abstract Task<bool> Save(); 

        /// <summary>
        /// Overridable; by default it closes this page through the navigation service.
        /// </summary>
        protected virtual async Task ReturnTo()
        {
            await _MvxNavigationService.Close(this);
        }


    }
}
