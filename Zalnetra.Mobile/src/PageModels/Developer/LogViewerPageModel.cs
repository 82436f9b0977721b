/*
 * Developer screen for reading the app's log files. Initialize picks the active file and caches
 * the list of log file names and the current level. The three view buttons then choose the last,
 * second-to-last or third-to-last name in that cached list. Each choice re-raises FileSize and
 * FileContents, which read the chosen file through the log manager on every get. Deleting
 * refreshes the cached list and re-raises every dependent property, exporting sends the displayed
 * file to the log manager under the busy indicator, and changing the selected level passes it to
 * the log manager.
 */
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Zalnetra.Mobile.Common.FileHelper;
using Zalnetra.Mobile.Common.Logger;
using Zalnetra.Mobile.PageModels.Base;
using System.Threading.Tasks;
using MvvmCross.Logging;

namespace Zalnetra.Mobile.PageModels.Developer
{
    public class LogViewerPageModel : BasePageModel
    {
        private readonly IFileHelper _fileHelper;

        /// <summary>
        /// Cached in Initialize and refreshed after a delete. The visibility properties and the
        /// view commands index into it, so they rely on Initialize having run.
        /// </summary>
        private List<string> _fullFilenames;
        private ILogManager _logManager;

        private MvxAsyncCommand _deleteFilesCommand;
        private MvxAsyncCommand _currentFileCommand;
        private MvxAsyncCommand _generationOneCommand;
        private MvxAsyncCommand _generationTwoCommand;
        private MvxAsyncCommand _exportFilesCommand;

        public LogViewerPageModel(IMvxNavigationService mvxNavigationService, IFileHelper fileHelper)
            : base(mvxNavigationService)
        {
            _logManager = Mvx.IoCProvider.Resolve<ILogManager>();
            _fileHelper = fileHelper;
            PageTitle = "Log Viewer";
        }

        public MvxAsyncCommand DeleteFilesCommand
        {
            get
            {
                if (_deleteFilesCommand == null)
                    _deleteFilesCommand = new MvxAsyncCommand(async () => { await DeleteFiles(); });
                return _deleteFilesCommand;
            }
        }

        public MvxAsyncCommand CurrentFileCommand
        {
            get
            {
                if (_currentFileCommand == null)
                    _currentFileCommand = new MvxAsyncCommand(async () => { await CurrentFile(); });
                return _currentFileCommand;
            }
        }

        public MvxAsyncCommand GenerationOneCommand
        {
            get
            {
                if (_generationOneCommand == null)
                    _generationOneCommand = new MvxAsyncCommand(async () => { await GenerationOne(); });
                return _generationOneCommand;
            }
        }

        public MvxAsyncCommand GenerationTwoCommand
        {
            get
            {
                if (_generationTwoCommand == null)
                    _generationTwoCommand = new MvxAsyncCommand(async () => { await GenerationTwo(); });
                return _generationTwoCommand;
            }
        }

        public MvxAsyncCommand ExportFilesCommand
        {
            get
            {
                if (_exportFilesCommand == null)
                    _exportFilesCommand = new MvxAsyncCommand(async () => { await ExportFiles(); });
                return _exportFilesCommand;
            }
        }

        public List<string> LoggingLevels => _logManager.AvailableLevels;

        private string _selectedLoggingLevel;
        public string SelectedLoggingLevel
        {
            get => _selectedLoggingLevel;
            set
            {
                // Only a changed value reaches the log manager. Initialize writes the backing
                // field directly, so loading the current level never calls SetLevel.
                if (_selectedLoggingLevel != value) _logManager.SetLevel(value);
                _selectedLoggingLevel = value;
                RaisePropertyChanged(() => SelectedLoggingLevel);
            }
        }

        /// <summary>
        /// With names [a, b, c], the current and generation one buttons show (3 &gt; 1) and the
        /// generation two button shows (3 &gt; 2). With one name, all three are hidden.
        /// </summary>
        public bool CurrentFileButtonVisible => _fullFilenames.Count > 1;

        public bool GenerationOneButtonVisible => _fullFilenames.Count > 1;

        public bool GenerationTwoButtonVisible => _fullFilenames.Count > 2;

        /// <summary>
        /// Reads the names again from the log manager on each get, passing false instead of the
        /// true used for the cached list, and joins them with commas.
        /// </summary>
        public string Filenames
        {
            get
            {
                List<string> files = _logManager.GetLogfileNames(false);

                return string.Join(",", files.ToArray());
            }
        }

        private string _fileBeingDisplayed;
        public string FileBeingDisplayed
        {
            get => _fileBeingDisplayed;
            set
            {
                _fileBeingDisplayed = value;
                RaisePropertyChanged(() => FileBeingDisplayed);
            }
        }

        /// <summary>
        /// This property and FileContents query the log manager on every read and raise no change
        /// of their own, so any code that changes FileBeingDisplayed must raise them.
        /// </summary>
        public long FileSize => _logManager.FileSize(FileBeingDisplayed);

        public string FileContents => _logManager.FileContents(FileBeingDisplayed);

        public override Task Initialize()
        {
            _Logger.Debug("LogViewerPageModel initialized");

            // The file is chosen before FileSize and FileContents are raised, because both read
            // FileBeingDisplayed.
            FileBeingDisplayed = _logManager.ActiveFilename(true);
            RaisePropertyChanged(() => FileSize);
            RaisePropertyChanged(() => FileContents);
            _fullFilenames = _logManager.GetLogfileNames(true);
            _selectedLoggingLevel = _logManager.CurrentLevel;

            return base.Initialize();
        }

        private async Task DeleteFiles()
        {
            await Task.Run(() => { _logManager.DeleteFiles(); });
            // The cached list must be refreshed before the visibility properties are raised, since
            // their getters count it.
            await Task.Run(() => { return _fullFilenames = _logManager.GetLogfileNames(true); });
            await RaisePropertyChanged(() => CurrentFileButtonVisible);
            await RaisePropertyChanged(() => GenerationOneButtonVisible);
            await RaisePropertyChanged(() => GenerationTwoButtonVisible);

            // FileBeingDisplayed is not changed here. Raising it and the two derived properties
            // makes the view re-read the size and contents for the same name after the delete.
            await RaisePropertyChanged(() => FileBeingDisplayed);
            await RaisePropertyChanged(() => FileSize);
            await RaisePropertyChanged(() => FileContents);
        }

        private async Task ExportFiles()
        {
            // Any exception from the export is discarded, and the finally block still clears the
            // busy state.
            try
            {
                await _BusyManager.SetBusy();
                await _logManager.ExportLog(FileBeingDisplayed);
            }
            catch
            {
                // no op
            }
            finally
            {
                await _BusyManager.SetUnBusy();
            }
        }

        private async Task CurrentFile()
        {
            // Shows the last cached name as the current file; with names [a, b, c] that is c.
            FileBeingDisplayed = _fullFilenames[_fullFilenames.Count - 1];
            await RaisePropertyChanged(() => FileSize);
            await RaisePropertyChanged(() => FileContents);
        }

        private async Task GenerationOne()
        {
            // Shows the second-to-last name, b for [a, b, c]. With a single name it falls back to
            // the active file reported by the log manager.
            if (_fullFilenames.Count > 1)
            {
                FileBeingDisplayed = _fullFilenames[_fullFilenames.Count - 2];
            }
            else
            {
                FileBeingDisplayed = await Task.Run(() => { return _logManager.ActiveFilename(true); });
            }
            await RaisePropertyChanged(() => FileSize);
            await RaisePropertyChanged(() => FileContents);
        }

        private async Task GenerationTwo()
        {
            // Shows the third-to-last name, a for [a, b, c]. With fewer than three names it falls
            // back to the active file.
            if (_fullFilenames.Count > 2)
            {
                FileBeingDisplayed = _fullFilenames[_fullFilenames.Count - 3];
            }
            else
            {
                FileBeingDisplayed = await Task.Run(() => { return _logManager.ActiveFilename(true); });
            }
            await RaisePropertyChanged(() => FileSize);
            await RaisePropertyChanged(() => FileContents);
        }
    }
}
