/*
 * Base for detail screens. It holds the backdrop and the watchlist and history icons. Its commands
 * toggle watchlist and history entries and open the item on TMDB or IMDb. Each subclass supplies
 * CreateWatchableMedia, the stored form of its item, and may override ImdbId.
 */
namespace Movieverse.ViewModels;

public abstract partial class DetailViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
    : BaseViewModel(tmdbService, connectivity, oClient, storageService)
{
    [ObservableProperty]
    string _backdrop;

    [ObservableProperty]
    string _watchlistIconSource;

    [ObservableProperty]
    string _historyIconSource;

    protected abstract WatchableVisualMedia CreateWatchableMedia();

    protected virtual string ImdbId => null;

    protected void UpdateIcons(WatchableVisualMedia media)
    {
        // Saved items get the filled icon, "_light" under the light theme and "_dark" otherwise;
        // unsaved items get the plain icon.
        var light = Application.Current.RequestedTheme == AppTheme.Light;
        WatchlistIconSource = _storageService.IsWatchlist(media.Id, media.MediaType) ? light ? "bookmark_filled_light" : "bookmark_filled_dark" : "bookmark";
        HistoryIconSource = _storageService.IsHistory(media.Id, media.MediaType) ? light ? "history_filled_light" : "history_filled_dark" : "history";
    }

    [RelayCommand]
    void AddToWatchlist()
    {
        var media = CreateWatchableMedia();
        // Toggles: an entry already stored is removed, otherwise it is added, and the id and media
        // type decide which.
        if (_storageService.IsWatchlist(media.Id, media.MediaType))
            _storageService.RemoveFromWatchList(media);
        else
            _storageService.AddToWatchList(media);

        UpdateIcons(media);
        Globals.WatchlistReloadRequired = true;
    }

    [RelayCommand]
    void AddToHistory()
    {
        var media = CreateWatchableMedia();
        if (_storageService.IsHistory(media.Id, media.MediaType))
            _storageService.RemoveFromHistory(media);
        else
            _storageService.AddToHistory(media);

        UpdateIcons(media);
        // History changes set the watchlist flag as well.
        Globals.WatchlistReloadRequired = true;
    }

    [RelayCommand]
    Task GoToTmdb()
    {
        var media = CreateWatchableMedia();
        // An episode of series 1399, season 2, episode 5 opens "tv/1399/season/2/episode/5". Any
        // other type, movies included, opens "movie/{Id}".
        var path = media.MediaType switch
        {
            MediaType.Tv => $"tv/{media.Id}",
            MediaType.Season => $"tv/{media.SeriesId}/season/{media.SeasonNumber}",
            MediaType.Episode => $"tv/{media.SeriesId}/season/{media.SeasonNumber}/episode/{media.EpisodeNumber}",
            _ => $"movie/{media.Id}"
        };
        return Browser.Default.OpenAsync(new Uri("https://www.themoviedb.org/" + path), BrowserLaunchMode.SystemPreferred);
    }

    [RelayCommand]
    async Task GoToImdb()
    {
        // The base ImdbId is null, so nothing opens unless a subclass supplies an id.
        if (!string.IsNullOrWhiteSpace(ImdbId))
            await Browser.Default.OpenAsync(new Uri("https://www.imdb.com/title/" + ImdbId), BrowserLaunchMode.SystemPreferred);
    }
}
