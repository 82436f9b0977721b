/*
 * Shows the scheme documents for the current contract and opens a tapped one in
 * PdfViewerPageModel. When the view appears, LoadPolicyLiteratures fetches the list through the
 * product client and fills PageTitle, DocumentItems and TextInfo. Selecting an item goes through
 * the SelectedDocument setter to DocumentsItemTappedCommand, which downloads the bytes through the
 * communication client or the product client and passes them on in a DocumentParameter. Every
 * service helper sets busy, clears it after the call, and on failure reports, logs and returns
 * null, so callers stop on null.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.Entities.Communication.Requests;
using Zalnetra.Mobile.Common.Entities.Product.Request;
using Zalnetra.Mobile.Common.Entities.Product.Response;
using Zalnetra.Mobile.Common.FileHelper;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.PageModelParameters;
using Zalnetra.Mobile.PageModels.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalnetra.Mobile.PageModels.Scheme
{
    /// <summary>
    /// Lists the scheme's documents for the current contract. Tapping one downloads it and opens it
    /// in the PDF viewer.
    /// </summary>
    public class SchemeDocumentsPageModel : BasePageModel
    {
        /// <summary>
        /// Shown only when the list has at least one document; otherwise the server message takes
        /// its place.
        /// </summary>
        const string _info = "The documents associated with your scheme are shown below. Click on the relevant document to view. Please note documents may contain sensitive information such as personal medical exclusions. Please take care when viewing or printing documents when in a public place.";
        readonly IProductClient _productClient;
        readonly ICommunicationClient _communicationClient;
        /// <summary>
        /// Stays null when the server sends no literature collection, and ViewAppeared treats that
        /// like an empty list.
        /// </summary>
        private ProductPolicyLiteratureDto[] _documentItems;
        private string _textInfo;

        public string TextInfo
        {
            get { return _textInfo; }
            set
            {
                _textInfo = value;
                RaisePropertyChanged("TextInfo");
            }
        }

        public ProductPolicyLiteratureDto SelectedDocument
        {
            // Always reads back null, so tapping the same document again still triggers a change.
            // The setter acts as a tap handler.
            get => null;

            set
            {
                if (value != null)
                {
                    // The command's lambda is async, so Execute returns at the first await and the
                    // setter finishes before the download does.
                    DocumentsItemTappedCommand?.Execute(value);
                }
                // Raising the change makes bindings read the getter again, and it gives null.
                RaisePropertyChanged("SelectedDocument");
            }
        }

        public ProductPolicyLiteratureDto[] DocumentItems
        {
            get { return _documentItems; }
            set
            {
                _documentItems = value;
                RaisePropertyChanged("DocumentItems");
            }
        }

        public SchemeDocumentsPageModel(IMvxNavigationService navigationService,
            IFileHelper fileHelper,
            IShare share,
            IProductClient productClient,
            ICommunicationClient communicationClient)
            : base(navigationService)
        {
            _communicationClient = communicationClient;
            _productClient = productClient;
        }


        public override async void ViewAppeared()
        {
            // ContractId must have a value here, or .Value throws.
            var contractId = ContractId.Value;

            var productPolicyLiteraturesDto = await LoadPolicyLiteratures(contractId);
            // A failed load returns null, so the page keeps its earlier values, but
            // base.ViewAppeared still runs.
            if (productPolicyLiteraturesDto != null)
            {
                PageTitle = productPolicyLiteraturesDto.Title;
                // A null Literatures collection leaves DocumentItems null, and the null check
                // below handles that.
                DocumentItems = productPolicyLiteraturesDto.Literatures?.ToArray();

                // The sensitivity notice is shown only when there are documents; otherwise the
                // server's message is shown.
                if (DocumentItems != null && DocumentItems.Any())
                {
                    TextInfo = _info;
                }
                else
                {
                    TextInfo = productPolicyLiteraturesDto.Message;
                }
                // Raised by hand because PageTitle and TextInfo change here with no other
                // notification guaranteed.
                await RaisePropertyChanged("PageTitle");
                await RaisePropertyChanged("TextInfo");
            }

            base.ViewAppeared();
        }

        ICommand _documentsItemTappedCommand;
        public ICommand DocumentsItemTappedCommand
        {
            get
            {
                // The command is created on first read and cached, so every later read returns the
                // same instance.
                _documentsItemTappedCommand = _documentsItemTappedCommand ?? new Command<ProductPolicyLiteratureDto>(async (x) => { await HandleDocumentItemTappedCommand(x); });

                return _documentsItemTappedCommand;
            }
        }

        private async Task HandleDocumentItemTappedCommand(ProductPolicyLiteratureDto item)
        {
            // A failed download gives null bytes, and the viewer is then not opened.
            var results = await Download(item.DocumentId, item.ProductLiteratureId);

            if (results == null)
            {
                return;
            }

            // FileName becomes the viewer's Title, and the viewer also builds its share file path
            // from that title.
            var pdfViewerPageModelParameter = new DocumentParameter
            {
                FileName = item.Name,
                ArrayBytes = results
            };

            await _MvxNavigationService.Navigate<PdfViewerPageModel, DocumentParameter>(pdfViewerPageModelParameter);

            return;
        }

        private async Task<ProductPolicyLiteraturesDto> LoadPolicyLiteratures(int contractId)
        {
            await _BusyManager.SetBusy();

            var response = await _productClient.LoadProductLitratures(contractId);

            // Busy is cleared before the response is checked, so the failure handling below runs
            // with the indicator already off.
            await _BusyManager.SetUnBusy();

            // Only a successful response gives an entity. Otherwise the failure is reported,
            // logged and turned into null.
            if (response.DidSucceed)
            {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling loadPolicyLiteratures:{Message}", response.ResponseMessage);
            return null;
        }

        private async Task<byte[]> DownloadDocument(int documentId)
        {
            var requestData = new DocumentRequest
            {
                DocumentId = documentId
            };

            await _BusyManager.SetBusy();

            var response = await _communicationClient.DownloadDocument(requestData);

            await _BusyManager.SetUnBusy();

            // A failed download returns null, which makes HandleDocumentItemTappedCommand return
            // without navigating.
            if (response.DidSucceed)
            {

                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling DownloadDocument:{Message}", response.ResponseMessage);
            return null;
        }

        private async Task<byte[]> DownloadProductLitrature(int productLiteratureId)
        {
            var requestData = new DownloadProductLiteratureRequest
            {
                ProductLiteratureId = productLiteratureId
            };

            await _BusyManager.SetBusy();

            var response = await _productClient.DownloadProductLitrature(requestData);

            await _BusyManager.SetUnBusy();

            // This mirrors DownloadDocument, but calls the product client with a literature
            // request instead of the communication client.
            if (response.DidSucceed)
            {
                return response.Entity;
            }
            await ValidateFailedServiceRequest(response);
            _Logger.Error("Error calling DownloadProductLitrature:{Message}", response.ResponseMessage);
            return null;
        }

        /// <summary>
        /// A document id takes priority over a product literature id. If neither is set, null is
        /// returned.
        /// </summary>
        private async Task<byte[]> Download(int? documentId, int? productLiteratureId)
        {
            byte[] results = null;
            // For example, documentId 5 with productLiteratureId 9 calls only DownloadDocument(5),
            // and productLiteratureId is ignored.
            if (documentId.HasValue)
            {
                results = await DownloadDocument(documentId.Value);
            }
            else if (productLiteratureId.HasValue)
            {
                // This branch is reached only when documentId has no value.
                results = await DownloadProductLitrature(productLiteratureId.Value);
            }

            return results;
        }
    }
}
