/*
 * Declares log file management: setup through Initialize and ConfigureLogger, levels through
 * CurrentLevel, AvailableLevels and SetLevel, and file reading, sizing, deletion and export.
 * ActiveFilename and GetLogfileNames take a bool that chooses full or short names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.Logger
{
    public interface ILogManager
    {
        string ActiveFilename(bool fullName);

        void Initialize(string initialMessage);

        void ConfigureLogger();

        List<string> GetLogfileNames(bool fullNames);

        void DeleteFiles();

        string CurrentLevel { get; }

        List<string> AvailableLevels { get; }

        void SetLevel(string level);

        string FileContents(string filename);

        long FileSize(string filename);

        Task ExportLog(string path);
    }
}
