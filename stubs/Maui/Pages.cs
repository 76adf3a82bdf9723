// Stand-in for .NET MAUI's Application, Page and ContentPage: page events are raised by Shell (and Mopups) as a phone would.
using Microsoft.Maui.ApplicationModel;

namespace Microsoft.Maui.Controls;

public class Application : Element, IApplication
{
    Page mainPage;

    public Application()
    {
        Current = this;
    }

    public static Application Current { get; set; }

    public ResourceDictionary Resources { get; set; } = new();

    public AppTheme RequestedTheme => AppTheme.Light;

    // As a phone does at start: a Shell becomes Shell.Current and shows its first item; a plain page is shown.
    public Page MainPage
    {
        get => mainPage;
        set
        {
            mainPage = value;
            if (value is Shell shell)
            {
                shell.Start();
            }
            else if (value != null)
            {
                value.SendLoaded();
                value.SendAppearing();
            }
        }
    }

    public void Quit() => Console.WriteLine("QUIT");
}

public interface INavigation
{
    Task PopToRootAsync();

    Task PopToRootAsync(bool animated);
}

// Every page's Navigation is the current Shell's.
sealed class ShellNavigation : INavigation
{
    internal static readonly ShellNavigation Instance = new();

    public Task PopToRootAsync() => PopToRootAsync(true);

    public Task PopToRootAsync(bool animated)
    {
        Shell.Current?.PopToRoot();
        return Task.CompletedTask;
    }
}

public class Page : VisualElement
{
    public INavigation Navigation => ShellNavigation.Instance;

    public event EventHandler Appearing;

    public event EventHandler Disappearing;

    public event EventHandler<NavigatedToEventArgs> NavigatedTo;

    public event EventHandler<NavigatedFromEventArgs> NavigatedFrom;

    // Alerts are written to the console and answered with the cancel choice.
    public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
    {
        Console.WriteLine($"ALERT: {title} - {message}");
        return Task.FromResult(false);
    }

    public bool SendBackButtonPressed() => OnBackButtonPressed();

    protected virtual bool OnBackButtonPressed() => false;

    protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);

    protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);

    protected virtual void OnNavigatedTo(NavigatedToEventArgs args) => NavigatedTo?.Invoke(this, args);

    protected virtual void OnNavigatedFrom(NavigatedFromEventArgs args) => NavigatedFrom?.Invoke(this, args);

    internal void SendAppearing() => OnAppearing();

    internal void SendDisappearing() => OnDisappearing();

    internal void SendNavigatedTo() => OnNavigatedTo(new NavigatedToEventArgs());

    internal void SendNavigatedFrom() => OnNavigatedFrom(new NavigatedFromEventArgs());
}

public class ContentPage : Page
{
}
