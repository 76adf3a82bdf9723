// Stand-in for .NET MAUI Essentials (the members used): device services write what they would open or share to the console; Preferences keep a JSON file.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.ApplicationModel
{
    public enum AppTheme { Light }

    // There is one thread here: actions run at once.
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public interface IAppInfo
    {
        string Name { get; }

        string VersionString { get; }
    }

    // The name and version of the app's assembly (Application.Current's, else the entry assembly).
    public static class AppInfo
    {
        public static IAppInfo Current { get; } = new AssemblyAppInfo();

        sealed class AssemblyAppInfo : IAppInfo
        {
            static Assembly App => Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();

            public string Name =>
                App?.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? App?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? App?.GetName().Name;

            public string VersionString => App?.GetName().Version?.ToString(3);
        }
    }

    public enum BrowserLaunchMode { SystemPreferred }

    public interface IBrowser
    {
        Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode);
    }

    public static class Browser
    {
        public static IBrowser Default { get; } = new ConsoleBrowser();

        sealed class ConsoleBrowser : IBrowser
        {
            public Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri.OriginalString, launchMode);

            /// <summary>
            /// launchMode is ignored and true is returned without opening anything; MAUI's result
            /// tells whether a browser was opened.
            /// </summary>
            public Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
            {
                Console.WriteLine($"BROWSER: {uri}");
                return Task.FromResult(true);
            }
        }
    }

    public interface ILauncher
    {
        Task<bool> OpenAsync(string uri);
    }

    public static class Launcher
    {
        public static ILauncher Default { get; } = new ConsoleLauncher();

        sealed class ConsoleLauncher : ILauncher
        {
            /// <summary>
            /// Always true here; MAUI's result tells whether the uri could be launched.
            /// </summary>
            public Task<bool> OpenAsync(string uri)
            {
                Console.WriteLine($"LAUNCHER: {uri}");
                return Task.FromResult(true);
            }
        }
    }
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Uri { get; set; }
    }

    public interface IShare
    {
        Task RequestAsync(ShareTextRequest request);
    }

    public static class Share
    {
        public static IShare Default { get; } = new ConsoleShare();

        sealed class ConsoleShare : IShare
        {
            public Task RequestAsync(ShareTextRequest request)
            {
                Console.WriteLine($"SHARE: {request.Title} {request.Uri}");
                return Task.CompletedTask;
            }
        }
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Internet }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static IConnectivity Current { get; } = new Online();

        sealed class Online : IConnectivity
        {
            /// <summary>
            /// A fixed value: this stub always reports Internet access, where MAUI reports the
            /// device's current network state.
            /// </summary>
            public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        }
    }
}

namespace Microsoft.Maui.Storage
{
    public interface IPreferences
    {
        T Get<T>(string key, T defaultValue);

        void Set<T>(string key, T value);
    }

    // Values live in one JSON file, preferences.json in the data folder ($MOVIEVERSE_DATA_DIR, else <local app data>/Movieverse),
    // read on every Get and written on every Set, so they survive a restart.
    public static class Preferences
    {
        public static IPreferences Default { get; } = new FilePreferences();

        sealed class FilePreferences : IPreferences
        {
            readonly object gate = new();

            static string FilePath
            {
                get
                {
                    var folder = Environment.GetEnvironmentVariable("MOVIEVERSE_DATA_DIR");
                    if (string.IsNullOrEmpty(folder))
                    {
                        folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Movieverse");
                    }
                    return Path.Combine(folder, "preferences.json");
                }
            }

            public T Get<T>(string key, T defaultValue)
            {
                lock (gate)
                {
                    // Any type System.Text.Json can read is accepted here, while MAUI's
                    // Preferences support only a few primitive types, string and DateTime, and
                    // throw NotSupportedException for others.
                    return Read(FilePath).TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
                }
            }

            // A null value removes the key.
            public void Set<T>(string key, T value)
            {
                lock (gate)
                {
                    var file = FilePath;
                    var values = Read(file);
                    if (value is null)
                    {
                        values.Remove(key);
                    }
                    else
                    {
                        values[key] = JsonSerializer.SerializeToElement(value);
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, JsonSerializer.Serialize(values));
                }
            }

            static Dictionary<string, JsonElement> Read(string file) =>
                File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) ?? new() : new();
        }
    }
}

namespace Microsoft.Maui.Devices.Sensors
{
    public interface IGeolocation { }
}
