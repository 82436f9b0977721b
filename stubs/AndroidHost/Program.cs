// Stands in for Android itself and the phone: starts the app as Android does (its application class,
// then the MainLauncher activity), shows the screen as text once the app's work has settled, and
// takes the user's actions as commands from standard input, one per line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.OS;
using Android.Runtime;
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
            Call(_activity, "OnCreate", (Bundle)null);
            Call(_activity, "OnStart");
            Call(_activity, "OnResume");
        }

        /// <summary>
        /// Runs the main thread until the app's work settles, then shows the screen.
        /// </summary>
        private static void Settle()
        {
            MainLooper.RunUntilIdle();
            Console.Out.Write(ScreenText.Capture().Text);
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
