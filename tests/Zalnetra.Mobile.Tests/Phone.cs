using System;
using System.Diagnostics;
using System.IO;

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// Runs the app from its Android head on the stand-in phone, as the README's start command does,
    /// with one command a line, and returns the screen shown after each command (the first screen
    /// at index 0).
    /// </summary>
    public static class Phone
    {
        public static readonly string[] LogIn = { "invoke ChangeFakeUserID 2", "type Username member1", "type Password secret1", "tap Log in" };

        public static readonly string[] CreatePin = { "tap Agree", "tap 1", "tap 2", "tap 3", "tap 4", "tap 1", "tap 2", "tap 3", "tap 4" };

        public static string NewDataDirectory()
        {
            return Path.Combine(Path.GetTempPath(), "zalnetra-phone-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// An assets folder whose App.config asks for the mock services (the UI-test mode).
        /// </summary>
        private static readonly Lazy<string> MockAssets = new Lazy<string>(() =>
        {
            var folder = NewDataDirectory() + "-assets";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "App.config"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", "App.config"))
                .Replace("\"UseMockedService\" value=\"false\"", "\"UseMockedService\" value=\"true\""));
            return folder;
        });

        /// <summary>
        /// Runs the app on the mock services.
        /// </summary>
        public static string[] Run(string dataDirectory, params string[][] commands)
        {
            return Start($"--data \"{dataDirectory}\" --assets \"{MockAssets.Value}\"", commands);
        }

        /// <summary>
        /// Runs the app as shipped: its App.config asks for the REST clients.
        /// </summary>
        public static string[] RunReal(string dataDirectory, params string[][] commands)
        {
            return Start($"--data \"{dataDirectory}\"", commands);
        }

        private static string[] Start(string arguments, string[][] commands)
        {
            var start = new ProcessStartInfo("mono", "AndroidHost.exe " + arguments)
            {
                WorkingDirectory       = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute        = false,
                RedirectStandardInput  = true,
                RedirectStandardOutput = true
            };

            using (var process = Process.Start(start))
            {
                foreach (var command in commands)
                {
                    process.StandardInput.WriteLine(string.Join("\n", command));
                }
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Split(new[] { "\n> " }, StringSplitOptions.None);
            }
        }
    }
}
