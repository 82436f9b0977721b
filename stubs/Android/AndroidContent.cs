// Stands in for Android.Content (Context, Intent, BroadcastReceiver, shared preferences), Android.Content.PM
// (launch and orientation enums, Permission) and Android.Content.Res (Resources, Theme, Configuration) of Mono.Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    /// <summary>
    /// The app's context: its data folder (the user's personal folder, as on a phone), its shared
    /// preferences and its system services.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        private static readonly NotificationManager _notificationManager = new NotificationManager();

        /// <summary>Preferences live in shared_prefs/&lt;name&gt;.xml under the app's data folder, as on Android.</summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "shared_prefs");
            return new SharedPreferences(Path.Combine(folder, name + ".xml"));
        }

        /// <summary>The package named by the app's manifest, which the app's assembly carries.</summary>
        public virtual string PackageName => (string)PM.PackageManager.Manifest.Attribute("package");

        public virtual PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            // Only the notification service is known here, so any other name gives null, unlike
            // Android, which hands back a system service for each of its documented names.
            return name == NotificationService ? _notificationManager : null;
        }
    }

    public class ContextWrapper : Context
    {
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        bool Commit();
    }

    /// <summary>A preferences file in Android's format: &lt;map&gt;&lt;string name="key"&gt;value&lt;/string&gt;&lt;/map&gt;.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly object _lock = new object();
        private readonly string _path;

        public SharedPreferences(string path)
        {
            _path = path;
        }

        public string GetString(string key, string defValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private Dictionary<string, string> Read()
        {
            lock (_lock)
            {
                if (!File.Exists(_path))
                {
                    return new Dictionary<string, string>();
                }

                return XDocument.Load(_path).Root.Elements("string")
                    .ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            }
        }

        private void Write(Dictionary<string, string> values)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                new XDocument(new XElement("map", values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value)))).Save(_path);
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _preferences;
            private readonly Dictionary<string, string> _puts = new Dictionary<string, string>();
            private readonly List<string> _removes = new List<string>();

            public Editor(SharedPreferences preferences)
            {
                _preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _puts[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                _removes.Add(key);
                return this;
            }

            /// <summary>Removals apply before puts, as on Android.</summary>
            public bool Commit()
            {
                lock (_lock)
                {
                    // The file is read afresh on each commit and each GetString, with no copy kept
                    // in memory as Android keeps.
                    var values = _preferences.Read();
                    // As removals go first, a key both put and removed in one editor keeps its put
                    // value whatever the order of the two calls.
                    _removes.ForEach(k => values.Remove(k));
                    foreach (var put in _puts)
                    {
                        if (put.Value == null)
                        {
                            values.Remove(put.Key);
                        }
                        else
                        {
                            values[put.Key] = put.Value;
                        }
                    }

                    // A failed write throws out of Commit rather than giving false as Android's
                    // Commit does.
                    _preferences.Write(values);
                    return true;
                }
            }
        }
    }

    /// <summary>A message to a component: the class it targets (if any) and its extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public Intent()
        {
        }

        /// <summary>
        /// The context is not used, and Component holds a .NET type instead of Android's
        /// ComponentName.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>The activity or receiver class this intent is addressed to.</summary>
        public Type Component { get; }

        /// <summary>Null until an extra is put, as on Android.</summary>
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            (Extras = Extras ?? new Bundle()).PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            (Extras = Extras ?? new Bundle()).PutInt(name, value);
            return this;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;

        public bool Exported { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4
    }

    /// <summary>Reads the installed package's version from the manifest the app's assembly embeds.</summary>
    public class PackageManager : Java.Lang.Object
    {
        private const string AndroidNamespace = "{http://schemas.android.com/apk/res/android}";

        internal static XElement Manifest
        {
            get
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic || !assembly.GetManifestResourceNames().Contains("AndroidManifest.xml"))
                    {
                        continue;
                    }
                    using (var stream = assembly.GetManifestResourceStream("AndroidManifest.xml"))
                    {
                        return XDocument.Load(stream).Root;
                    }
                }
                throw new InvalidOperationException("No loaded assembly carries AndroidManifest.xml.");
            }
        }

        /// <summary>
        /// Both arguments are ignored: the app's own manifest is read for any package name, where
        /// Android throws NameNotFoundException for a package that isn't installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = Manifest;
            return new PackageInfo
            {
                VersionName = (string)manifest.Attribute(AndroidNamespace + "versionName"),
                VersionCode = (int)manifest.Attribute(AndroidNamespace + "versionCode")
            };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>The system's resources, with the stand-in phone's display.</summary>
        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// An activity's theme: the style its [Activity(Theme = "@style/...")] names, read from the
        /// app's values resources (embedded in the app's assembly by its build).
        /// </summary>
        public sealed class Theme : Java.Lang.Object
        {
            private readonly Activity _activity;

            internal Theme(Activity activity)
            {
                _activity = activity;
            }

            /// <summary>Fills the value of an attribute the theme sets; colours go into Data as ARGB.</summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                var assembly = _activity.GetType().Assembly;
                var style = _activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Theme?.Replace("@style/", "");
                var attributeName = assembly.GetTypes()
                    .Where(t => t.Name == "Attribute" && t.DeclaringType?.Name == "Resource")
                    .SelectMany(t => t.GetFields())
                    .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == resid)?.Name;
                if (style == null || attributeName == null)
                {
                    return false;
                }

                // The style's parent is never consulted and resolveRefs is ignored, unlike
                // Android, where a theme inherits its parent's attributes. Only values written as
                // a hex colour resolve, so a reference or a dimension gives false.
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/")))
                {
                    using (var stream = assembly.GetManifestResourceStream(name))
                    {
                        var item = XDocument.Load(stream).Root.Elements("style")
                            .Where(s => (string)s.Attribute("name") == style)
                            .Elements("item").FirstOrDefault(i => (string)i.Attribute("name") == attributeName);
                        if (item != null && item.Value.StartsWith("#"))
                        {
                            var hex = item.Value.Substring(1);
                            outValue.Data = unchecked((int)Convert.ToUInt32(hex.Length == 6 ? "FF" + hex : hex, 16));
                            return true;
                        }
                    }
                }

                return false;
            }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; }
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }
}
