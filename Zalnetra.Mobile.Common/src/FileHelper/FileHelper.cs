/*
 * Handles files in the app's MyDocuments folder and in a "pdf_share" subfolder inside it:
 * deleting, reading and writing files and building their paths. DeleteFileAsync,
 * DeleteShareFolderContents and LoadFileAndReadAllTextAsync run their work synchronously on the
 * calling thread. They report the outcome through a TaskCompletionSource, so errors come back as
 * faulted tasks instead of being thrown at the call. SaveToFileAsync is the one truly asynchronous
 * write.
 */
namespace Zalnetra.Mobile.Common.FileHelper
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    public class FileHelper : IFileHelper
    {
        public FileHelper()
        {
            // Don't need anything yet 
        }

        /// <summary>
        /// A missing path is not an error; the call then does nothing.
        /// </summary>
        public void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public Task DeleteFileAsync(string path)
        {
            var tsc = new TaskCompletionSource<bool>();

            try
            {
                this.DeleteFile(path);
                // SetResult comes after the delete, so the task completes successfully only when
                // DeleteFile has returned.
                tsc.SetResult(true);
            }
            catch (Exception exc)
            {
                tsc.TrySetException(exc);
            }

            return tsc.Task;
        }

        /// <summary>
        /// Deletes only the files directly inside the share folder and leaves subfolders alone.
        /// </summary>
        public Task DeleteShareFolderContents()
        {
            var tsc = new TaskCompletionSource<bool>();

            try
            {
                // The folder is not created here; if it is missing, GetFiles throws and the
                // returned task faults.
                DirectoryInfo di = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "pdf_share"));
                foreach (var file in di.GetFiles())
                {
                    file.Delete();
                }

                tsc.TrySetResult(true);
            }
            catch (Exception exc)
            {
                tsc.TrySetException(exc);
            }

            return tsc.Task;
        }

        public string GetPersonalLocalFilePath(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                // Null, empty or whitespace names are rejected, and the parameter name is passed
                // as the exception message.
                throw new ArgumentException(nameof(filename));
            }
#pragma warning disable CS0618 // Type or member is obsolete
            // The path is built from MyDocuments without checking whether the file exists.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), filename);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public string GetShareFilePath(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentException(nameof(filename));
            }

            // GetShareDirectoryPath creates the share folder when it is missing, so calling this
            // creates the folder even if no file is ever written.
            return Path.Combine(this.GetShareDirectoryPath(), filename);
        }

        public string LoadFileAndReadAllText(string path)
        {
            var text = string.Empty;
            // A missing file gives an empty string, so callers cannot tell it apart from an empty
            // file.
            if (File.Exists(path))
            {
                text = File.ReadAllText(path);
            }

            return text;
        }

        public Task<string> LoadFileAndReadAllTextAsync(string path)
        {
            var tsc = new TaskCompletionSource<string>();
            var text = string.Empty;

            try
            {
                text = this.LoadFileAndReadAllText(path);
            }
            catch (Exception exc)
            {
                tsc.TrySetException(exc);
            }

            // If the read failed, the exception is already set and this TrySetResult does nothing,
            // so the task faults; otherwise the task completes with the text.
            tsc.TrySetResult(text);

            return tsc.Task;
        }

        /// <summary>
        /// Write failures go to the caller, so a file that was not saved is not taken as saved.
        /// </summary>
        public void SaveToFile(string path, byte[] fileBytes)
        {
            // WriteAllBytes creates the file or overwrites an existing one.
            File.WriteAllBytes(path, fileBytes);
        }

        public async Task SaveToFileAsync(string path, byte[] fileBytes)
        {
            try
            {
                // FileMode.Create overwrites an existing file, FileShare.None blocks other opens
                // during the write, and the final true asks for asynchronous I/O with a 4096-byte
                // buffer.
                using (var fileStream = new FileStream(
                    path, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                {
                    await fileStream.WriteAsync(fileBytes, 0, fileBytes.Length);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string GetShareDirectoryPath()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // This is the same folder that DeleteShareFolderContents empties.
            var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "pdf_share");
#pragma warning restore CS0618 // Type or member is obsolete
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }
    }
}
