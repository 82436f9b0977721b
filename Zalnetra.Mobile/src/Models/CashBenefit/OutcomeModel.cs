/*
 * Wraps a RulesDto and exposes its flags, together with the receipts the member attaches.
 * ValidationContextModel holds the upload limits, meaning the allowed file types and the maximum
 * file count. Setting it reassigns Photos to itself, which re-marks every photo's HasError against
 * the new types and raises change notifications for Photos and the derived HasReceipts,
 * HasInvalidFiles and CanAddFile. Until those limits are known, no photo is marked as an error.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;
using Zalnetra.Mobile.Common.Entities.CashBenefit.Response;
using Zalnetra.Mobile.Common.Entities.Media;
using Zalnetra.Mobile.Common.Entities.Upload;

namespace Zalnetra.Mobile.Models.CashBenefit
{
    /// <summary>
    /// The rules outcome of a cash benefit claim with the receipts the member adds to it. A photo
    /// whose type the upload service does not accept is marked HasError.
    /// </summary>
    public class OutcomeModel : MvxNotifyPropertyChanged
    {
        private string _title;
        private UploadDetailsDto _validationContextModel;
        private ObservableCollection<PhotoMediaFile> _photos = new ObservableCollection<PhotoMediaFile>();

        public OutcomeModel(RulesDto rules)
        {
            Rules = rules;
        }

        /// <summary>
        /// Lets a RulesDto be assigned where an OutcomeModel is expected. A null RulesDto gives a
        /// null model rather than a model whose ClaimWasAuthorised would throw.
        /// </summary>
        public static implicit operator OutcomeModel(RulesDto rules)
        {
            return rules == null ? null : new OutcomeModel(rules);
        }

        public RulesDto Rules { get; }

        public bool ClaimWasAuthorised => Rules.ClaimWasAuthorised;

        public bool AllowReceiptsUpload => Rules.AllowReceiptsUpload;

        public string SkippedReceiptUploadWording => Rules.SkippedReceiptUploadWording;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public UploadDetailsDto ValidationContextModel
        {
            get => _validationContextModel;
            set
            {
                SetProperty(ref _validationContextModel, value);
                Photos = _photos;
            }
        }

        public ObservableCollection<PhotoMediaFile> Photos
        {
            get => _photos;
            // Photos added to the collection later are neither checked nor announced through the
            // derived properties; assigning Photos again is what refreshes them.
            set
            {
                _photos = value;
                foreach (var photo in _photos)
                {
                    photo.HasError = _validationContextModel != null && !photo.IsValidFileType(_validationContextModel.FileTypes);
                }
                RaisePropertyChanged(nameof(Photos));
                RaisePropertyChanged(nameof(HasReceipts));
                RaisePropertyChanged(nameof(HasInvalidFiles));
                RaisePropertyChanged(nameof(CanAddFile));
            }
        }

        public bool HasReceipts => Photos.Any();

        public bool HasInvalidFiles => Photos.Any(x => x.HasError);

        /// <summary>
        /// False once the upload service's file count is reached; unlimited until it is known.
        /// </summary>
        public bool CanAddFile => _validationContextModel == null || Photos.Count < _validationContextModel.MaxFilesCount;
    }
}
