using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.Controls;
using Movieverse;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Movieverse.Tests;

// Starts the stand-in TMDB/OMDb server in-process, then starts and drives the app as examples/Movieverse.Host does.
public static class AppDriver
{
    public static readonly string Url;
    static WebApplication Server;
    static readonly HttpClient Http = new();
    static string dataDir;

    /// <summary>
    /// The static constructor runs once, before the first use of Url, so all tests share one
    /// server.
    /// </summary>
    static AppDriver()
    {
        Url = $"http://127.0.0.1:{FreePort()}/";
        Server = StandInServer.Create(Url.TrimEnd('/'));
        Server.StartAsync().Wait();
    }

    public static int FreePort()
    {
        // Port 0 lets the OS pick a free port. The listener is stopped so that the server can bind
        // the port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A new process of the app: the static settings cache is dropped, the data folder kept unless fresh.
    public static string Start(bool fresh = true, string tmdbUrl = null)
    {
        if (fresh || dataDir == null)
            dataDir = Directory.CreateTempSubdirectory("movieverse").FullName;
        Environment.SetEnvironmentVariable("MOVIEVERSE_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("TMDB_API_URL", tmdbUrl ?? Url);
        Environment.SetEnvironmentVariable("OMDB_API_URL", Url);
        // These names must match private static fields of Globals. The ! makes a rename fail here
        // with NullReferenceException instead of passing silently.
        foreach (var name in new[] { "_selectedLanguage", "_selectedRegion", "_selectedImageQuality" })
            typeof(Globals).GetField(name, BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);
        return Console(Phone.Start);
    }

    // Through the onboarding to the home page.
    public static void StartHome(bool fresh = true)
    {
        Start(fresh);
        // Three Button_OnClicked inputs step through onboarding. They are skipped when the app
        // already opens on MainPage.
        if (Screen is not Pages.MainPage)
            Run("Button_OnClicked", "Button_OnClicked", "Button_OnClicked");
        Assert.IsType<Pages.MainPage>(Screen);
    }

    // Runs the lines while the stand-in server is down, then starts it again on the same address.
    public static string RunWithServerDown(params string[] lines)
    {
        Server.StopAsync().Wait();
        try
        {
            return Run(lines);
        }
        finally
        {
            // A new server is built on the same Url, so later tests reach it at the address the
            // app was given.
            Server = StandInServer.Create(Url.TrimEnd('/'));
            Server.StartAsync().Wait();
        }
    }

    public static Page Screen => Phone.Screen;

    public static T Vm<T>() => Assert.IsAssignableFrom<T>(Screen.BindingContext);

    // Runs host input lines; returns what the app wrote to the console meanwhile.
    public static string Run(params string[] lines) => Console(() =>
    {
        foreach (var line in lines)
            Phone.Run(line);
    });

    /// <summary>
    /// Console.Out is process-wide. The assembly disables test parallelization so captures don't
    /// mix, and the finally restores the old writer even when the action throws.
    /// </summary>
    static string Console(Action action)
    {
        var output = new StringWriter();
        var old = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(old);
        }
        return output.ToString();
    }

    public static JObject Get(string path) => JObject.Parse(Http.GetStringAsync(Url + path).Result);

    public static List<string> Names(JObject page, string name = "title") => page["results"]!.Select(x => (string)x[name]).ToList();
}
