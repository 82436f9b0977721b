// Stands in for the phone itself, as the plugin and Xamarin.Essentials stand-ins see it: what the
// app shows or opens is reported here, and what the device answers (connectivity, permissions,
// fingerprint, the next photo or file) is read from here. The phone host (stubs/AndroidHost) sets it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// The device the plugins run on. Defaults: connected, every permission granted, no fingerprint
    /// hardware, no photo or file to pick.
    /// </summary>
    public static class DeviceHost
    {
        private static bool _isConnected = true;
        private static string _nextFile;
        private static TaskCompletionSource<bool> _fingerprintPrompt;

        /// <summary>
        /// Raised for each thing the app shows or opens on the device, with its kind ("dial", "open",
        /// "camera", "pick-photos", "pick-file", "fingerprint", "permission", "analytics", "error")
        /// and a detail. With no handler, a line "[device] kind detail" goes to Console.Out.
        /// </summary>
        public static event Action<string, string> Reported;

        /// <summary>
        /// Raised with the new state when <see cref="IsConnected"/> changes.
        /// </summary>
        internal static event Action<bool> ConnectivityChanged;

        /// <summary>
        /// Whether the device has a network connection. Setting a new value raises the app's
        /// connectivity-changed event.
        /// </summary>
        public static bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (_isConnected == value)
                {
                    return;
                }

                _isConnected = value;
                ConnectivityChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Names of the permissions the user refuses ("Camera", "Photos", "StorageRead",
        /// "StorageWrite", "Storage"); every other permission is granted.
        /// </summary>
        public static ISet<string> DeniedPermissions { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Whether fingerprint hardware with an enrolled finger is present; kept in the data folder,
        /// as the phone keeps an enrolled finger from one start of the app to the next.
        /// </summary>
        public static bool FingerprintAvailable
        {
            get { return File.Exists(Path.Combine(DataDirectory, "fingerprint")); }
            set
            {
                Directory.CreateDirectory(DataDirectory);
                if (value)
                {
                    File.WriteAllText(Path.Combine(DataDirectory, "fingerprint"), string.Empty);
                }
                else
                {
                    File.Delete(Path.Combine(DataDirectory, "fingerprint"));
                }
            }
        }

        /// <summary>
        /// The file the user shoots or picks next (camera, gallery or file picker); the next such
        /// call takes it. Null means the user cancels.
        /// </summary>
        public static string NextFilePath
        {
            get { return _nextFile; }
            set { _nextFile = value; }
        }

        /// <summary>
        /// Where the app's private data (SecureStorage) is kept.
        /// </summary>
        public static string DataDirectory { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalnetra.Mobile");

        /// <summary>
        /// Where the app's assets (App.config) are read from.
        /// </summary>
        public static string AssetsDirectory { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets");

        /// <summary>
        /// Whether a fingerprint prompt is waiting for <see cref="AnswerFingerprint"/>.
        /// </summary>
        public static bool FingerprintPending
        {
            get { return _fingerprintPrompt != null; }
        }

        /// <summary>
        /// Answers the open fingerprint prompt: true for a recognised finger. False if none is open.
        /// </summary>
        public static bool AnswerFingerprint(bool recognised)
        {
            var prompt = Interlocked.Exchange(ref _fingerprintPrompt, null);
            return prompt != null && prompt.TrySetResult(recognised);
        }

        internal static void Report(string kind, string detail)
        {
            var handler = Reported;
            if (handler != null)
            {
                handler(kind, detail);
            }
            else
            {
                Console.Out.WriteLine($"[device] {kind} {detail}");
            }
        }

        internal static Task<bool> PromptFingerprint(string title, string reason)
        {
            var prompt = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Interlocked.Exchange(ref _fingerprintPrompt, prompt)?.TrySetResult(false);
            Report("fingerprint", $"{title}: {reason}");
            return prompt.Task;
        }

        internal static bool IsGranted(string permission)
        {
            return !DeniedPermissions.Contains(permission);
        }

        /// <summary>
        /// Answers a permission request; a refusal is reported, as the user saw the prompt.
        /// </summary>
        internal static bool RequestPermission(string permission)
        {
            var granted = IsGranted(permission);
            if (!granted)
            {
                Report("permission", permission + " denied");
            }

            return granted;
        }

        /// <summary>
        /// Takes the next file the user shoots or picks, after reporting what was shown.
        /// </summary>
        internal static string TakeNextFile(string kind, string detail)
        {
            Report(kind, detail);
            return Interlocked.Exchange(ref _nextFile, null);
        }
    }
}
