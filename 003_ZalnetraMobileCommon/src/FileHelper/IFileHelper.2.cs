using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.FileHelper
{
    /// <summary>
    /// Save, read and delete each come in awaitable and blocking forms. Clearing the share folder
    /// is the only async-only member.
    /// </summary>
    public interface IFileHelper
    {
        string GetShareFilePath(string filename);

        string GetPersonalLocalFilePath(string filename);

        Task SaveToFileAsync(string path, byte[] fileBytes);

        void SaveToFile(string path, byte[] fileBytes);

        Task<string> LoadFileAndReadAllTextAsync(string path);

        string LoadFileAndReadAllText(string path);

        Task DeleteFileAsync(string path);

        void DeleteFile(string path);

        Task DeleteShareFolderContents();
    }
}
