/*
 * Displays a document passed in as file name and bytes, and shares it on request. Prepare copies
 * the parameter into Title and DataFile. When the view sets ContinueClick to true, the share
 * handler runs. It checks storage permission and requests it if needed, writes the bytes to a
 * share path built from the title, and opens the share sheet once the file exists. Busy combines
 * this page's loading flag with the base busy state.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.FileHelper;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.IO;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Scheme
{
    public class PdfViewerPageModel : BasePageModel<DocumentParameter>
    {
        readonly IProductClient _productClient;
        readonly ICommunicationClient _communicationClient;
        private readonly IFileHelper _fileHelper;
        private readonly IShare _share;
        private bool _isLoadingDataFile;
        private byte[] _dataFile;
        private string _title;

        /// <summary>
        /// Cached after the first read, so the path reflects the title at that moment; a later
        /// Title change does not move it.
        /// </summary>
        private string _fullPath = string.Empty;
        public string FullPath
        {
            get
            {
                if (string.IsNullOrEmpty(_fullPath))
                {
                    _fullPath = _fileHelper.GetShareFilePath(_title);
                }

                return _fullPath;
            }
        }

        public byte[] DataFile
        {
            get { return _dataFile; }
            set
            {
                _dataFile = value;
                RaisePropertyChanged("DataFile");
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Works as a write-only trigger. Reading always returns false, so a binding that sets true
        /// can fire again on each tap. Setting false does nothing.
        /// </summary>
        public bool ContinueClick { get => false; set { if (value) ShareButtonClickHandler(); } }

        public bool IsLoadingDataFile
        {
            get { return _isLoadingDataFile; }
            set
            {
                _isLoadingDataFile = value;
                // Raises "Busy" rather than its own name, because the Busy getter reads this flag.
                RaisePropertyChanged("Busy");
            }
        }

        /// <summary>
        /// True while either this page's file load or the base busy state is active.
        /// </summary>
        public override bool Busy { get { return _isLoadingDataFile || base.Busy; } }

        public PdfViewerPageModel(IMvxNavigationService navigationService, IFileHelper fileHelper, IShare share,
            IProductClient productClient,
            ICommunicationClient communicationClient)
            : base(navigationService)
        {
            PageTitle = "PDF Viewer";

            _share = share;
            _fileHelper = fileHelper;
            _communicationClient = communicationClient;
            _productClient = productClient;
        }

        /// <summary>
        /// Runs from a property setter without being awaited. Any exception in the inner block is
        /// caught and dropped, and the finally clears the busy indicator on every path.
        /// </summary>
        private async void ShareButtonClickHandler()
        {
            try
            {
                try
                {
                    await _BusyManager.SetBusy();

                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                    // The explanation alert is shown only when the platform reports that a
                    // rationale should be given; the permission is requested either way.
                    if (status != PermissionStatus.Granted)
                    {
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                        {
                            await App.Current.MainPage.DisplayAlert("Device Storage", "To be able to share the file, access to your devices storage is required", "OK");
                        }

                        // The request runs on the main thread and is awaited, so a permission
                        // granted in the prompt shares the file on this tap.
                        status = await Device.InvokeOnMainThreadAsync(() =>
                            CrossPermissions.Current.RequestPermissionAsync<StoragePermission>());
                    }

                    // Status is either the original granted value or the result of the request; a
                    // refusal means nothing is written or shared.
                    if (status == PermissionStatus.Granted)
                    {
                        await _fileHelper.SaveToFileAsync(FullPath, DataFile);

                        // Shares only when the write left a file at the path.
                        if (File.Exists(FullPath))
                        {
                            await _share.Show(_title, "Test document", FullPath);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // The finally block still runs after this return, so the busy indicator is
                // cleared.
                return;
            }
            finally
            {
                await _BusyManager.SetUnBusy();
            }
        }

        /// <summary>
        /// The parameter is read without a null check, so a null one throws a
        /// NullReferenceException before the view shows.
        /// </summary>
        public override void Prepare(DocumentParameter parameter)
        {
            Title = parameter.FileName;
            DataFile = parameter.ArrayBytes;
        }
    }
}
