// Stands in for Android itself and the phone: starts the app as Android does (its application class,
// then the MainLauncher activity), shows the screen as text once the app's work has settled, and
// takes the user's actions as commands from standard input, one per line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Service.Notification;
using Android.Runtime;
using Firebase.Messaging;
using FormsApplication = Xamarin.Forms.Application;
using Zalnetra.Stubs;

namespace Zalnetra.AndroidHost
{
    /// <summary>
    /// The phone. Usage: AndroidHost.exe [--data DIR] [--assets DIR]; then commands (see <see cref="Help"/>).
    /// </summary>
    public static class Program
    {
        private const string Help =
            "commands: tap <ref|text> | type <ref> <text> | pick <ref> <index|text> | switch <ref> | back | answer <button>\n" +
            "  sleep | resume | offline | online | photo <file> | fingerprint ok|fail|on|off | invoke <export> [arg] | show | quit\n" +
            "  push <key=value> ... (an FCM message's data) | notification <n> (tap the shown notification n)\n" +
            "  a ref is the [number] shown or a label; quote a label with spaces in type and pick";

        /// <summary>
        /// What an open dialog keeps the user from doing.
        /// </summary>
        private static readonly string[] Modal = { "tap", "type", "pick", "switch", "toggle", "back" };

        private static Activity _activity;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    DeviceHost.DataDirectory = Path.GetFullPath(args[i + 1]);
                }
                else if (args[i] == "--assets")
                {
                    DeviceHost.AssetsDirectory = Path.GetFullPath(args[i + 1]);
                }
            }

            // The app's own folder (its preferences, logs, files) is the personal folder, which Mono
            // takes from HOME once at start: with a data folder, run again with it as HOME.
            if (args.Contains("--data") && Environment.GetEnvironmentVariable("HOME") != DeviceHost.DataDirectory)
            {
                Directory.CreateDirectory(DeviceHost.DataDirectory);
                var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                    string.Join(" ", new[] { typeof(Program).Assembly.Location }.Concat(args).Select(a => $"\"{a}\""))) { UseShellExecute = false };
                start.EnvironmentVariables["HOME"] = DeviceHost.DataDirectory;
                using (var phone = Process.Start(start))
                {
                    phone.WaitForExit();
                    return phone.ExitCode;
                }
            }

            MainLooper.Crashed += exception => Console.Out.WriteLine("[crash] " + exception);
            try
            {
                Launch();
            }
            catch (TargetInvocationException exception)
            {
                Console.Out.WriteLine("[crash] " + exception.GetBaseException());
                return 1;
            }

            MainLooper.WaitsForUser = () => DeviceDialogs.Open.Count > 0 || DeviceHost.FingerprintPending;
            Settle();
            var echo = Console.IsInputRedirected;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                if (echo)
                {
                    Console.Out.WriteLine("> " + line);
                }

                try
                {
                    if (!Execute(line))
                    {
                        break;
                    }
                }
                catch (HostException exception)
                {
                    Console.Out.WriteLine("? " + exception.Message);
                    continue;
                }
                catch (Exception exception)
                {
                    Console.Out.WriteLine("[crash] " + (exception is TargetInvocationException ? exception.InnerException : exception));
                }

                Settle();
            }

            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// Starts the app: the [Application] class (OnCreate), then the MainLauncher activity
        /// (OnCreate, OnStart, OnResume), on this thread, which becomes the main thread.
        /// </summary>
        private static void Launch()
        {
            var types = typeof(Zalnetra.Mobile.Droid.MainActivity).Assembly.GetTypes();
            var applicationType = types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            if (applicationType != null)
            {
                var application = applicationType.GetConstructor(new[] { typeof(IntPtr), typeof(JniHandleOwnership) }) != null
                    ? Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
                    : Activator.CreateInstance(applicationType);
                Call(application, "OnCreate");
            }

            var activityType = types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            _activity = (Activity)Activator.CreateInstance(activityType);
            // A fresh launch on Android also passes a null Bundle, but here every run is a fresh
            // launch, so the activity is never recreated with saved state.
            Call(_activity, "OnCreate", (Bundle)null);
            Call(_activity, "OnStart");
            Call(_activity, "OnResume");
        }

        /// <summary>
        /// Runs the main thread until the app's work settles, then shows the screen.
        /// </summary>
        private static void Settle()
        {
            // A phone redraws as the app runs; here the screen is printed once per command, only
            // after the main-thread queue has settled, so states the app passes through in between
            // are never shown.
            MainLooper.RunUntilIdle();
            Console.Out.Write(ScreenText.Capture().Text);
            var notifications = Notifications();
            for (var i = 0; i < notifications.Length; i++)
            {
                var extras = notifications[i].Notification.Extras;
                Console.Out.WriteLine($"notification {i + 1}: \"{extras.GetString(Notification.ExtraTitle, null)}\" {extras.GetString(Notification.ExtraText, null)}");
            }

            Console.Out.Flush();
        }

        /// <summary>
        /// Carries out one command; false to quit.
        /// </summary>
        private static bool Execute(string line)
        {
            var words = Split(line);
            var command = words[0].ToLowerInvariant();
            var screen = ScreenText.Capture();
            if (DeviceDialogs.Open.Count > 0 && Modal.Contains(command))
            {
                throw new HostException("a dialog is open: answer it first");
            }

            switch (command)
            {
                case "tap":
                    Act(screen, words, 2, "button", "tap", "item", "tab", "toolbar", "switch");
                    break;
                case "type":
                    Act(screen, words, 3, "entry", "date");
                    break;
                case "pick":
                    Act(screen, words, 3, "picker");
                    break;
                case "switch":
                case "toggle":
                    Act(screen, words, 2, "switch");
                    break;
                case "back":
                    // When Back finishes the activity, Android goes on to call OnPause, OnStop and
                    // OnDestroy; here the host only stops reading commands and exits, so none of
                    // those methods run.
                    _activity.OnBackPressed();
                    if (_activity.IsFinishing)
                    {
                        Console.Out.WriteLine("[device] the activity finished");
                        return false;
                    }

                    break;
                case "answer":
                    Answer(string.Join(" ", words.Skip(1)));
                    break;
                case "sleep":
                    // On Android the app sleeps and resumes as its activity passes through
                    // OnPause/OnStop and OnStart/OnResume; here the Forms application is told
                    // directly, and the activity's lifecycle methods are not called.
                    FormsApplication.Current.SendSleep();
                    break;
                case "resume":
                    FormsApplication.Current.SendResume();
                    break;
                case "offline":
                case "online":
                    DeviceHost.IsConnected = command == "online";
                    break;
                case "photo":
                    DeviceHost.NextFilePath = Path.GetFullPath(string.Join(" ", words.Skip(1)));
                    break;
                case "fingerprint":
                    Fingerprint(Argument(words, 1));
                    break;
                case "invoke":
                    Invoke(Argument(words, 1), words.Count > 2 ? string.Join(" ", words.Skip(2)) : null);
                    break;
                case "push":
                    Push(words.Skip(1));
                    break;
                case "notification":
                    TapNotification(Argument(words, 1));
                    break;
                case "show":
                    break;
                case "quit":
                case "exit":
                    return false;
                default:
                    throw new HostException(Help);
            }

            return true;
        }

        /// <summary>
        /// Acts on the target the first argument names; with count 2 the whole rest of the line
        /// names it, with count 3 the rest after it is the value.
        /// </summary>
        private static void Act(ScreenText screen, List<string> words, int count, params string[] kinds)
        {
            var reference = count == 2 ? string.Join(" ", words.Skip(1)) : Argument(words, 1);
            if (reference.Length == 0)
            {
                throw new HostException($"{words[0]} needs a target");
            }

            var target = screen.Find(reference) ?? throw new HostException($"nothing on screen is \"{reference}\"");
            if (!kinds.Contains(target.Kind))
            {
                throw new HostException($"[{reference}] is a {target.Kind}");
            }

            var value = count > 2 ? string.Join(" ", words.Skip(2)) : null;
            if (count > 2 && words.Count < 3)
            {
                throw new HostException($"{words[0]} needs a value");
            }

            target.Act(value);
        }

        private static void Answer(string button)
        {
            DeviceDialog dialog;
            lock (DeviceDialogs.Open)
            {
                dialog = DeviceDialogs.Open.LastOrDefault();
            }

            if (dialog == null)
            {
                throw new HostException("no dialog is open");
            }

            var match = dialog.Buttons.FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
            if (!dialog.Answer(dialog.Kind == "prompt" ? button : match ?? button))
            {
                throw new HostException($"the {dialog.Kind} has no button \"{button}\"");
            }
        }

        private static void Fingerprint(string answer)
        {
            switch (answer.ToLowerInvariant())
            {
                case "on":
                case "off":
                    DeviceHost.FingerprintAvailable = answer == "on";
                    return;
                case "ok":
                case "fail":
                    if (!DeviceHost.AnswerFingerprint(answer == "ok"))
                    {
                        throw new HostException("no fingerprint prompt is open");
                    }

                    return;
                default:
                    throw new HostException("fingerprint ok|fail|on|off");
            }
        }

        /// <summary>
        /// Calls the activity's method exported to Java under the name (what a UI test's back
        /// door does), with the argument converted to its parameter type.
        /// </summary>
        private static void Invoke(string name, string argument)
        {
            var method = _activity.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(m => m.GetCustomAttributesData().Any(a => a.AttributeType.FullName == "Java.Interop.ExportAttribute"
                    && ((a.ConstructorArguments.FirstOrDefault().Value as string) ?? m.Name) == name))
                ?? throw new HostException($"the activity exports no \"{name}\"");
            var parameters = method.GetParameters();
            var values = parameters.Length == 0
                ? new object[0]
                : new[] { Convert.ChangeType(argument ?? throw new HostException($"{name} needs an argument"), parameters[0].ParameterType) };
            method.Invoke(_activity, values);
        }

        /// <summary>
        /// Delivers an FCM message with these data pairs as Firebase does: to the app's messaging
        /// service's OnMessageReceived.
        /// </summary>
        private static void Push(IEnumerable<string> pairs)
        {
            var bundle = new Bundle();
            foreach (var pair in pairs)
            {
                var split = pair.IndexOf('=');
                if (split < 1)
                {
                    throw new HostException("push key=value ...");
                }

                bundle.PutString(pair.Substring(0, split), pair.Substring(split + 1));
            }

            var service = _activity.GetType().Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(FirebaseMessagingService)));
            ((FirebaseMessagingService)Activator.CreateInstance(service)).OnMessageReceived(new RemoteMessage(bundle));
        }

        private static StatusBarNotification[] Notifications()
        {
            return ((NotificationManager)_activity.GetSystemService(Context.NotificationService)).GetActiveNotifications();
        }

        /// <summary>
        /// Taps notification n (from 1) of the shade: sends its content intent, and removes it
        /// when it cancels itself.
        /// </summary>
        private static void TapNotification(string number)
        {
            var notifications = Notifications();
            var shown = int.TryParse(number, out var n) && n >= 1 && n <= notifications.Length
                ? notifications[n - 1]
                : throw new HostException($"no notification {number} is shown");
            if (shown.Notification.AutoCancel)
            {
                ((NotificationManager)_activity.GetSystemService(Context.NotificationService)).Cancel(shown.Tag, shown.Id);
            }

            shown.Notification.ContentIntent.Send();
        }

        private static void Call(object target, string name, params object[] arguments)
        {
            var method = target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, arguments.Length == 0 ? Type.EmptyTypes : new[] { typeof(Bundle) }, null);
            method?.Invoke(target, arguments);
        }

        private static string Argument(List<string> words, int index)
        {
            return words.Count > index ? words[index] : throw new HostException($"{words[0]} needs an argument");
        }

        /// <summary>
        /// Splits a command into words; "quoted text" is one word.
        /// </summary>
        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }

                var quoted = line[i] == '"';
                var start = quoted ? i + 1 : i;
                var end = quoted ? line.IndexOf('"', start) : line.IndexOfAny(new[] { ' ', '\t' }, start);
                end = end < 0 ? line.Length : end;
                words.Add(line.Substring(start, end - start));
                i = end + 1;
            }

            return words;
        }
    }

    /// <summary>
    /// A command the host cannot carry out.
    /// </summary>
    internal sealed class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }
}
