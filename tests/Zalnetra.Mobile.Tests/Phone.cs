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

        public static string[] Run(string dataDirectory, params string[][] commands)
        {
            var start = new ProcessStartInfo("mono", $"AndroidHost.exe --data \"{dataDirectory}\"")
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
