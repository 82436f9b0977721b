using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Navigation;
using Zalnetra.Mobile.PageModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System;
using Zalnetra.Mobile.Services.UnavailableService;
using Zalnetra.Mobile.PageModels.Developer;
using Zalnetra.Mobile.Common.BuildService;
using Microsoft.AppCenter.Crashes;
using Zalnetra.Mobile.Common.RestAPI;

namespace Zalnetra.Mobile.PageModels
{
    [MvxContentPagePresentation(NoHistory = true)]
    public class AboutPageModel : BasePageModel
    {
        private IUnavailableService _unavailableService;

        private ICommand _logViewerCommand;

        private string _configUrl;

        public ICommand LogViewerCommand => _logViewerCommand ?? (_logViewerCommand = new Command(async (x) => await ExecuteLogViewerCommand()));
        private IBuildService _buildService;

        private string _version;

        public string Version
        {
            get => _version;
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        private bool _isDebug;
        public bool IsDebug
        {
            get => _isDebug;
            set
            {
                _isDebug = value;
                RaisePropertyChanged(() => IsDebug);
            }
        }

        public string ConfigUrl
        {
            get => _configUrl;
            set
            {
                _configUrl = value;
                RaisePropertyChanged(() => ConfigUrl);
            }
        }

        public bool MockedRemoteServiceBeingUsed => RemoteServiceSettings.UseMockedService;

        public string NotificationToken { get; set; }

        public AboutPageModel(IMvxNavigationService mvxNavigationService, IBuildService buildService, IUnavailableService unavailableService) : base(mvxNavigationService)
        {
            PageTitle = "About";
            _buildService = buildService;
            _unavailableService = unavailableService;
        }

        public override Task Initialize()
        {
            // Config is loaded in the background without being awaited, so Initialize returns at
            // once and TargetEnvironment and ConfigUrl fill in later. Errors are sent to App
            // Center instead of being thrown.
            Task.Run(async () =>
            {
                try
                {
                    var configModel = await _unavailableService.GetSessionConfigAsync(_MvxNavigationService, false);
                    if (configModel != null)
                    {
                        TargetEnvironment = configModel.Environment;
                        ConfigUrl = configModel.Url;
                    }
                }
                catch(Exception e)
                {
                    Crashes.TrackError(e);
                }
            });

            // Shown as, e.g., "Version: 2.1 (45)", the version followed by the build in brackets.
            Version = $"Version: {_buildService.GetVersion()} ({_buildService.GetBuild()})";
#if DEBUG
            IsDebug = true;
#endif
            return base.Initialize();
        }

        protected async Task ExecuteLogViewerCommand()
        {
            await _MvxNavigationService.Navigate<LogViewerPageModel>();
        }
    }
}
