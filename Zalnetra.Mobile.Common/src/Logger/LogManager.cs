/*
 * Base for a Serilog logger whose files sit in a "logfiles" folder under the app's personal local
 * path. Subclasses supply Initialize and ConfigureLogger and must set levelSwitch, which
 * CurrentLevel reads and SetLevel changes. DeleteFiles and ExportLog close and flush the static
 * Log first, then call Initialize again only if no exception was thrown. The read helpers let
 * callers list, read and size the log files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using MvvmCross;
using Zalnetra.Mobile.Common.FileHelper;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Zalnetra.Mobile.Common.Logger
{
	public abstract class LogManager : ILogManager
	{
		protected IFileHelper _fileHelper;

		protected LoggingLevelSwitch levelSwitch;

		protected const string logfileDirectoryName = "logfiles";
		protected const string baseLogfileName = "zalnetra-mobile.log";

		protected string InitialFullFilePath;

		public abstract void Initialize(string firstMessage);

		public abstract void ConfigureLogger ();

		public string ActiveFilename (bool fullName = false)
		{
			var directoryInfo = new DirectoryInfo(_fileHelper.GetPersonalLocalFilePath(logfileDirectoryName));
			var files = directoryInfo.GetFiles();
			
			// Picks the last entry of the array GetFiles returns, as a full path or a bare name,
			// or gives an empty string when the folder holds no files.
			return files.Length > 0 ? fullName ? files[files.Length - 1].FullName : files[files.Length - 1].Name : "";
		}

		public List<string> GetLogfileNames (bool fullNames = false)
		{
			var files = new List<string>();
			var directoryInfo = new DirectoryInfo(_fileHelper.GetPersonalLocalFilePath(logfileDirectoryName));
			foreach (var fileinfo in directoryInfo.GetFiles())
			{
				files.Add(fullNames ? fileinfo.FullName : fileinfo.Name);
			}

			return files;
		}

		public void DeleteFiles()
		{
			var success = true;
			try
			{
				// Closing the logger first means the active log file is no longer held open while
				// it is deleted.
				Log.CloseAndFlush();

				foreach (var path in GetLogfileNames(true))
				{
					File.Delete(path);
				}

			}
			catch (Exception e)
			{
				Log.Error("Could not delete file {FilePath} Error '{ErrorMessage}'", InitialFullFilePath, e.Message);
				success = false;
			}

			if (success)
			{
				// Runs only when every delete succeeded; an exception leaves the logger closed.
				Initialize("Log files cleared down");
			}
		}

		public async Task ExportLog(string path)
		{
			var success = true;
			try
			{
				Log.CloseAndFlush();

				// The two null arguments are passed through unchanged, and only the path is
				// supplied.
				await Mvx.IoCProvider.Resolve<IShare>().Show(null, null, path);
			}
			catch (Exception e)
			{
				Log.Error("Could not delete file {FilePath} Error '{ErrorMessage}'", InitialFullFilePath, e.Message);
				success = false;
			}

			if (success)
			{
				Initialize("Log files cleared down");
			}
		}

		public string CurrentLevel => levelSwitch.MinimumLevel.ToString();

		public List<string> AvailableLevels => new List<string>
		{
			LogEventLevel.Verbose.ToString(),
			LogEventLevel.Debug.ToString(),
			LogEventLevel.Information.ToString(),
			LogEventLevel.Warning.ToString(),
			LogEventLevel.Error.ToString(),
			LogEventLevel.Fatal.ToString(),
		};

		public void SetLevel (string level)
		{
			switch (level)
			{
				case "Verbose":
				{
					levelSwitch.MinimumLevel = LogEventLevel.Verbose;

					break;
				}
				case "Debug":
				{
					levelSwitch.MinimumLevel = LogEventLevel.Debug;

					break;
				}
				case "Information":
				{
					levelSwitch.MinimumLevel = LogEventLevel.Information;

					break;
				}
				case "Warning":
				{
					levelSwitch.MinimumLevel = LogEventLevel.Warning;

					break;
				}
				case "Error":
				{
					levelSwitch.MinimumLevel = LogEventLevel.Error;

					break;
				}
				default:
				{
					// Any other string, including "Fatal", null, or a differently cased name such
					// as "debug", selects Fatal.
					levelSwitch.MinimumLevel = LogEventLevel.Fatal;

					break;
				}
			}

			// Logs the raw string, so an unrecognised name is reported as given even though the
			// level became Fatal.
			Log.Information("Logging level set to {Level}", level);
		}

		public string FileContents(string filename)
		{
			var fileContents = "";
			try
			{
				// FileShare.ReadWrite lets the read succeed while the logger still has the file
				// open for writing.
				using (StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8))
				{
					fileContents = sr.ReadToEnd();
					sr.Close();
				}

			}
			catch (Exception e)
			{
				Log.Error("Error reading log file '{ExceptionMessage}'", e.Message);
			}

			// An empty string comes back when opening or reading fails.
			return fileContents;
		}

		public long FileSize(string filename)
		{
			try
			{
				var fi = new FileInfo(filename);
				return fi.Length;
			}
			catch (Exception)
			{
			}

			// Any exception, such as a missing file or a bad path, yields 0, the same as an empty
			// file.
			return 0;
		}
	}
}
