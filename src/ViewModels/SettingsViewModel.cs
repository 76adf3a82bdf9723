/*
 * Backs the settings screen by reading the Trakt user name and image from the local cache at
 * construction and building the settings rows and the language, country and image-quality choice
 * lists from Globals when InitAsync runs. Picking a row either opens a popup that is handed this
 * view model, opens the store page, shares the store link, or shows the about popup. New choices
 * come back as messenger messages, which replace the matching row in Settings by a fixed index.
 * InitAsync must therefore run before any change handler, since those handlers read and write
 * Settings[0] to Settings[2].
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Mopups.Services;
using Movieverse.Pages;
using System.Collections.ObjectModel;
using Movieverse.Services;
using Movieverse.Caching;

namespace Movieverse.ViewModels;

public partial class SettingsViewModel : ObservableObject
{
    [ObservableProperty]
    string _appName = AppInfo.Current.Name;

    [ObservableProperty]
    string _appVersion = AppInfo.Current.VersionString;

    [ObservableProperty]
    string authorizationUrl;

    [ObservableProperty]
    string authPin;

    [ObservableProperty]
    bool traktConnected;

    [ObservableProperty]
    string traktUserImage;

    [ObservableProperty]
    string traktUserName;

    public ObservableCollection<SettingsItem> Settings { get; set; } = new();

    public ObservableCollection<Country> Countries { get; set; } = new();

    public ObservableCollection<Language> Languages { get; set; } = new();

    public ObservableRangeCollection<ImageQuality> ImageQualities { get; set; } = new();

    readonly StorageService _storageService;

    readonly TmdbService _tmdbService;

    public SettingsViewModel(StorageService storageService, TmdbService tmdbService)
    {
        // The connection flag is derived from the cached name alone: a null, empty or
        // whitespace-only name leaves TraktConnected false, whatever image is cached.
        TraktUserName = LocalCache.Instance.Get("traktUserName");
        TraktUserImage = LocalCache.Instance.Get("traktUserImage");
        TraktConnected = !string.IsNullOrWhiteSpace(TraktUserName);
        _storageService = storageService;
        _tmdbService = tmdbService;
    }

    /// <summary>
    /// Computed on each read from TraktConnected rather than stored separately.
    /// </summary>
    public bool TraktNotConnected => !TraktConnected;

    [RelayCommand]
    async Task Back()
    {
        await Shell.Current.GoToAsync("..");
    }

    [RelayCommand]
    protected virtual Task InitAsync()
    {
        // Clearing first lets InitAsync run again, for example on each page appearance, without
        // duplicating rows or choices.
        Settings.Clear();
        Countries.Clear();
        Languages.Clear();
        ImageQualities.Clear();

        // The order of these three rows is a contract: ChangeLanguage, ChangeRegion and
        // ChangeImageQuality replace indexes 0, 1 and 2, so inserting or reordering rows here
        // would overwrite the wrong entry.
        Settings.Add(new SettingsItem { Name = "Movie Language Preference", Value = Globals.Language });
        Settings.Add(new SettingsItem { Name = "Region", Value = Globals.Region });
        Settings.Add(new SettingsItem { Name = "Image Quality", Value = Globals.ImageQuality });
        Settings.Add(new SettingsItem { Name = "Rate us on Play Store" });
        Settings.Add(new SettingsItem { Name = "Share the App" });
        Settings.Add(new SettingsItem { Name = "About" });

        // Choices are listed alphabetically by map key, and Selected marks the one equal to the
        // current Globals value so the popup can show the active choice.
        foreach (string language in Globals.LanguageMap.Keys.OrderBy(x => x))
        {
            Languages.Add(new Language { Name = language, Selected = Globals.Language == language });
        }

        foreach (string country in Globals.CountryMap.Keys.OrderBy(x => x))
        {
            Countries.Add(new Country { Name = country, Selected = Globals.Region == country });
        }

        // Image quality has a fixed three-level list rather than a map, and is matched against
        // Globals.ImageQuality by exact string.
        foreach (string quality in new string[] { "High", "Medium", "Low" })
        {
            ImageQualities.Add(new ImageQuality { Name = quality, Selected = Globals.ImageQuality == quality });
        }

        // Each message carries the chosen value, which is routed to the matching Change method to
        // update the visible row.
        WeakReferenceMessenger.Default.SafeRegister<ChangeLanguageMessage>(this, (_, m) =>
        {
            ChangeLanguage(m.Value);
        });

        WeakReferenceMessenger.Default.SafeRegister<ChangeRegionMessage>(this, (_, m) =>
        {
            ChangeRegion(m.Value);
        });

        WeakReferenceMessenger.Default.SafeRegister<ImageQualityChangedMessage>(this, (_, m) =>
        {
            ChangeImageQuality(m.Value);
        });

        return Task.CompletedTask;
    }

    public void ChangeLanguage(string message)
    {
        SentryHelper.Send(() =>
        {
            // The log text reads the old value from Settings[0] when the callback runs.
            SentrySdk.CaptureMessage($"Language changed from {Settings[0].Value} to {message}", SentryLevel.Info);
        });

        // Assigning a new item at the index makes the ObservableCollection raise a replace change,
        // so bound lists redraw the row.
        Settings[0] = new SettingsItem { Name = "Movie Language Preference", Value = message };
    }

    public void ChangeRegion(string message)
    {
        SentryHelper.Send(() =>
        {
            SentrySdk.CaptureMessage($"Country changed from {Settings[1].Value} to {message}", SentryLevel.Info);
        });

        Settings[1] = new SettingsItem { Name = "Region", Value = message };
    }

    public void ChangeImageQuality(string message)
    {
        SentryHelper.Send(() =>
        {
            SentrySdk.CaptureMessage($"Image quality changed from {Settings[2].Value} to {message}", SentryLevel.Info);
        });

        Settings[2] = new SettingsItem { Name = "Image Quality", Value = message };
    }

    [RelayCommand]
    private async Task OpenTraktProfile()
    {
        await Shell.Current.GoToAsync("TraktProfilePage");
    }

    [RelayCommand]
    private async Task AuthorizeTrakt()
    {
        // Opens whatever AuthorizationUrl holds at the moment the command runs.
        await Launcher.Default.OpenAsync(AuthorizationUrl);
    }

    [RelayCommand]
    private async Task OnItemSelected(SettingsItem item)
    {
        // Dispatch is on the row's display name, so these labels must match the names added in
        // InitAsync exactly; an unmatched name does nothing.
        switch (item.Name)
        {
            case "Movie Language Preference":
                // Each popup receives this instance, so it works with the same view model that
                // holds the choice lists.
                await MopupService.Instance.PushAsync(new LanguagePopup(this));
                break;
            case "Region":
                await MopupService.Instance.PushAsync(new CountryPopup(this));
                break;
            case "Image Quality":
                await MopupService.Instance.PushAsync(new ImageQualityPopup(this));
                break;
            case "Rate us on Play Store":
                await Launcher.Default.OpenAsync("https://play.google.com/store/apps/details?id=com.example.moviebuddy");
                break;
            case "Share the App":
                // The store link is shared as text, with a title built from the app's name.
                await Share.Default.RequestAsync(new ShareTextRequest
                {
                    Uri = "https://play.google.com/store/apps/details?id=com.example.moviebuddy",
                    Title = $"Share {AppInfo.Current.Name}"
                });
                break;
            case "About":
                await MopupService.Instance.PushAsync(new AboutPopup(this));
                break;
        }
    }
}
