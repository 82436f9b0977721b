// Stands in for PCLAppConfig (ConfigurationManager.AppSettings, Initialise) and
// PCLAppConfig.FileSystemStream (PortableStream.Current): reads the appSettings of the app's
// App.config asset (in Zalnetra.Stubs.DeviceHost.AssetsDirectory).
using System.Collections.Specialized;
using System.IO;
using System.Xml.Linq;
using Zalnetra.Stubs;

namespace PCLAppConfig
{
    /// <summary>
    /// The app's settings from App.config.
    /// </summary>
    public static class ConfigurationManager
    {
        /// <summary>
        /// The appSettings entries by key (a missing key gives null); null before <see cref="Initialise"/>.
        /// </summary>
        public static NameValueCollection AppSettings { get; private set; }

        /// <summary>
        /// Reads the <c>&lt;appSettings&gt;&lt;add key value/&gt;</c> entries of the App.config XML in
        /// the stream, then closes it.
        /// </summary>
        public static void Initialise(Stream stream)
        {
            var settings = new NameValueCollection();
            using (stream)
            {
                var document = XDocument.Load(stream);
                foreach (var appSettings in document.Root.Elements("appSettings"))
                {
                    foreach (var add in appSettings.Elements("add"))
                    {
                        settings[(string)add.Attribute("key")] = (string)add.Attribute("value");
                    }
                }
            }

            AppSettings = settings;
        }
    }
}

namespace PCLAppConfig.FileSystemStream
{
    /// <summary>
    /// Opens the app's App.config asset.
    /// </summary>
    public static class PortableStream
    {
        public static Stream Current => File.OpenRead(Path.Combine(DeviceHost.AssetsDirectory, "App.config"));
    }
}
