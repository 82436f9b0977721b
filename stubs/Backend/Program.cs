// Stands in for the member-services API server the app's REST clients call: serves api/environment and the
// security, policy, product, cash-benefit and communication services, and the receipt upload service under
// upload/, on 127.0.0.1 at the port in backend.json, from an in-memory store seeded from backend-data.json. With
// --write-secure-settings PATH it writes the app's secure-settings asset naming this server instead.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zalnetra.Backend
{
    /// <summary>
    /// Usage: Backend.exe [--write-secure-settings PATH]. Serves one request at a time until killed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(folder, "backend.json")));
            var url = $"http://127.0.0.1:{settings.Value<int>("Port")}/";
            if (args.Length == 2 && args[0] == "--write-secure-settings")
            {
                new SecureSettingsWriter().Write(args[1], url, settings);
                Console.Out.WriteLine($"wrote {args[1]} for {url}");
                return 0;
            }

            var dispatcher = new Dispatcher(url, settings, JObject.Parse(File.ReadAllText(Path.Combine(folder, "backend-data.json"))));
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.Out.WriteLine($"listening on {url}");
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                var path = request.Url.AbsolutePath.Trim('/');
                var (status, result) = path.StartsWith("upload/")
                    ? dispatcher.Upload(path, body.ToArray(), request.ContentType, request.Headers["Authorization"])
                    : dispatcher.Handle(path, Encoding.UTF8.GetString(body.ToArray()), request.Headers["ApiKey-Authorization"], request.Headers["Authorization"]);
                var bytes = result as byte[] ?? (result == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result)));
                context.Response.StatusCode = status;
                context.Response.ContentType = result is byte[] ? "application/pdf" : "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                Console.Out.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath} -> {status}");
            }
        }
    }
}
