/*
 * Drives the contact screen. It offers three commands, and each one opens another page through the
 * navigation service: messages, call us and personal details. It also supplies two fixed strings
 * that make up a sentence ending in a link.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using System.Windows.Input;
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;
using Zalnetra.Mobile.PageModels.Messages;
using Zalnetra.Mobile.PageModels.Users;

namespace Zalnetra.Mobile.PageModels
{
    public class ContactUsPageModel : BasePageModelNavBarPlan
    {
        /// <summary>
        /// Each command is created on its first read and then cached, so the binding always gets
        /// the same instance.
        /// </summary>
        ICommand _messages;
        ICommand _callUsCommand;
        ICommand _personalDetailsCommand;

        /// <summary>
        /// This sentence fragment ends where LinkText begins. The spaces at their edges are kept so
        /// the two read correctly when shown together.
        /// </summary>
        public string AdministerDescription
        {
            get => "You can also administer your policy/scheme by selecting ";
        }

        public string LinkText
        {
            get => " here ";
        }

        public ContactUsPageModel(IMvxNavigationService mvxNavigationService) : base(mvxNavigationService)
        {
        }

        public ICommand MessagesCommand
        {
            get
            {
                // The Xamarin.Forms Command runs the async lambda without awaiting it, so the
                // command returns while navigation is still in progress.
                if (_messages == null)
                    _messages = new Command(async () => await ExecuteMessagesCommand());

                return _messages;
            }
        }

        async Task ExecuteMessagesCommand()
        {            
            await _MvxNavigationService.Navigate<MessagesPageModel>();
        }

        public ICommand CallUsCommand
        {
            get
            {
                if (_callUsCommand == null)
                    _callUsCommand = new Command(async () => await ExecuteCallUsCommand());

                return _callUsCommand;
            }
        }

        async Task ExecuteCallUsCommand()
        {            
            await _MvxNavigationService.Navigate<CallUsPageModel>();
        }

        public ICommand PersonalDetailsCommand
        {
            get
            {
                if (_personalDetailsCommand == null)
                    _personalDetailsCommand = new Command(async () => await ExecutePersonalDetailsCommand());

                return _personalDetailsCommand;
            }
        }

        async Task ExecutePersonalDetailsCommand()
        {            
            await _MvxNavigationService.Navigate<PersonalDetailsPageModel>();
        }
    }
}
