/*
 * Contract for file operations over the documents folder and its share subfolder, offering
 * synchronous and Task-returning forms of delete, read and save, plus path builders.
 */
namespace Zalnetra.Mobile.Common.FileHelper
{
    using System.Threading.Tasks;

    public interface IFileHelper
    {
        void DeleteFile(string path);

        Task DeleteFileAsync(string path);

        Task DeleteShareFolderContents();

        string GetPersonalLocalFilePath(string filename);

        string GetShareFilePath(string filename);

        string LoadFileAndReadAllText(string path);

        Task<string> LoadFileAndReadAllTextAsync(string path);

        void SaveToFile(string path, byte[] fileBytes);

        Task SaveToFileAsync(string path, byte[] fileBytes);
    }
}
