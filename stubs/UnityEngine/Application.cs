// Stand-in of Unity's engine: Application, Debug, RemoteSettings (values from the host) and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        // The setters are for the host only.
        public static bool isEditor { get; set; }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // Not Unity's: the URLs opened, for the host to read.
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            // Only recorded and printed; Unity opens the URL with the system's handler.
            OpenedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class RemoteSettings
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        internal static void Apply(Dictionary<string, string> newValues)
        {
            values = newValues;
            if (Updated != null)
            {
                Updated();
            }
        }

        internal static void Clear()
        {
            values = new Dictionary<string, string>();
            Updated = null;
        }
    }

    // file:// URLs and plain paths are read at once; http(s) ones are fetched in the background.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        volatile bool done;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(() => Load(() => http.GetByteArrayAsync(url).GetAwaiter().GetResult()));
            }
            else
            {
                Load(() => File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url));
            }
        }

        public bool isDone => done;

        public string error => done ? failure : null;

        public byte[] bytes => done ? data : null;

        public void Dispose()
        {
            // Only drops the bytes and leaves a background fetch running, where Unity's Dispose
            // aborts the download.
            data = null;
        }

        void Load(Func<byte[]> read)
        {
            try
            {
                data = read();
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }
    }
}
