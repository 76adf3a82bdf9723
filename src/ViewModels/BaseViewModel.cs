/*
 * Base view model in which InitAsync clears the lists, lets a LoadData override fill mediaLists,
 * then has FillMediaLists fetch each list's items and publish the lists to MovieListsToDisplay,
 * with IsBusy set the whole time. The navigation commands use the MediaType to pick a lookup
 * through tmdbService, then open the matching Shell route with one navigation parameter. An
 * exception while loading or navigating ends in ShowError, which either shows a connectivity alert
 * or reports the exception.
 */
namespace Movieverse.ViewModels;

public partial class BaseViewModel : ObservableObject
{
    protected readonly TmdbService tmdbService;
    protected readonly IConnectivity connectivity;
    protected readonly OClient oClient;
    protected readonly StorageService _storageService;

    /// <summary>
    /// LoadData overrides fill this between ResetLists and FillMediaLists. Each entry's items go
    /// into its Container before the entry itself is displayed.
    /// </summary>
    protected List<MediaList> mediaLists = [];
    protected Dictionary<string, ObservableRangeCollection<WatchableVisualMedia>> pageToDataMapping = [];

    public ObservableRangeCollection<MediaList> MovieListsToDisplay { get; } = [];

    [ObservableProperty]
    bool _isBusy;

    [ObservableProperty]
    bool _isRefreshing;

    /// <summary>
    /// Leaves the four services null. With connectivity null, ShowError always takes the reporting
    /// branch.
    /// </summary>
    public BaseViewModel()
    {
    }

    public BaseViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
    {
        this.tmdbService = tmdbService;
        this.connectivity = connectivity;
        this.oClient = oClient;
        _storageService = storageService;
    }

    [RelayCommand]
    public virtual async Task InitAsync()
    {
        IsBusy = true;
        try
        {
            // Clearing first keeps a second InitAsync from showing each list twice.
            ResetLists();
            await LoadData();
            await FillMediaLists();
        }
        catch (Exception exception)
        {
            await ShowError(exception);
        }
        finally
        {
            IsBusy = false;
            // Both flags are reset whether loading succeeded or failed, so the refresh state
            // always ends.
            IsRefreshing = false;
        }
    }

    protected virtual void ResetLists()
    {
        MovieListsToDisplay.Clear();
        mediaLists.Clear();
    }

    protected virtual Task LoadData() => Task.CompletedTask;

    protected virtual async Task FillMediaLists()
    {
        foreach (var list in mediaLists)
        {
            // Action runs only when no items are preset. A list with 5 preset items skips the
            // fetch, and an empty one with an Action is fetched. Lists are fetched one after
            // another, not at the same time.
            if ((list.Items == null || list.Items.Count == 0) && list.Action != null)
                list.Items = await list.Action();

            list.Container.AddRange(list.Items);
        }

        MovieListsToDisplay.AddRange(mediaLists);
    }

    protected async Task ShowError(Exception exception)
    {
        // The network is checked first, so a failure while offline shows the connectivity alert
        // and is not passed to SentryHelper.
        if (connectivity is not null && connectivity.NetworkAccess is not NetworkAccess.Internet)
        {
            await Shell.Current.DisplayAlert("No connectivity!", "Please check internet and try again.", "OK");
        }
        else
        {
            SentryHelper.SendException(exception);
            await Shell.Current.DisplayAlert("Something went wrong!", "Please try to open the app again.", "OK");
        }
    }

    [RelayCommand]
    protected virtual async Task GoToDetails(WatchableVisualMedia media)
    {
        if (media is null)
            return;

        IsBusy = true;
        try
        {
            // A MediaType without a case navigates nowhere and only toggles IsBusy.
            switch (media.MediaType)
            {
                // This must stay above the plain Movie case because the first matching case wins.
                // This entry opens TrailersPage without any fetch.
                case MediaType.Movie when media.Id == 0 && media.Name == "Trailers":
                    await Shell.Current.GoToAsync(nameof(TrailersPage), true);
                    break;
                case MediaType.Movie:
                    await GoTo(nameof(DetailsPage), "Media", await tmdbService.GetMovieAsync(media.Id));
                    break;
                case MediaType.Tv:
                    await GoTo(nameof(SeriesDetailsPage), "Media", await tmdbService.GetTvShowAsync(media.Id));
                    break;
                case MediaType.People:
                    await GoTo(nameof(CastDetailsPage), "Person", await tmdbService.GetPersonAsync(media.Id));
                    break;
                case MediaType.Season:
                    // A SeriesId of 0 falls back to Id. For example, SeriesId 0 with Id 42 fetches
                    // season SeasonNumber of series 42.
                    var seriesId = media.SeriesId != 0 ? media.SeriesId : media.Id;
                    await GoTo(nameof(SeasonDetailsPage), "PageParams", new PageParams
                    {
                        Season = await tmdbService.GetTvSeasonAsync(seriesId, media.SeasonNumber),
                        SeriesId = seriesId,
                        SeriesName = media.SeriesName,
                        SeriesBackdrop = media.Backdrop
                    });
                    break;
                case MediaType.Episode:
                    var season = await tmdbService.GetTvSeasonAsync(media.SeriesId, media.SeasonNumber);
                    // First throws when no episode has this EpisodeNumber, and the catch below
                    // then shows the error.
                    await GoTo(nameof(EpisodeDetailsPage), "EpPageParams", new EpPageParams
                    {
                        Episode = season.Episodes.First(x => x.EpisodeNumber == media.EpisodeNumber),
                        SeriesId = media.SeriesId,
                        SeriesName = media.SeriesName,
                        SeasonPosterPath = season.PosterPath
                    });
                    break;
                case MediaType.Video:
                    await GoTo(nameof(VideoPage), "ImagePath", media.IdString);
                    break;
                case MediaType.Genre:
                    await GoTo(nameof(MoviesByGenrePage), "Genre", new Models.Genre { id = media.Id, name = media.Name });
                    break;
            }
        }
        catch (Exception exception)
        {
            await ShowError(exception);
        }
        finally
        {
            IsBusy = false;
        }
    }

    static Task GoTo(string route, string key, object value) =>
        Shell.Current.GoToAsync(route, true, new Dictionary<string, object> { [key] = value });

    [RelayCommand]
    async Task GoToPage(string page)
    {
        // A null or unknown page name does nothing.
        if (page != null && pageToDataMapping.TryGetValue(page, out var items))
            await GoTo(nameof(ItemsPage), "Items", items);
    }

    [RelayCommand]
    protected virtual Task ShowImage(WatchableVisualMedia media) =>
        GoTo(nameof(FullScreenImagesPage), "Media", Tuple.Create<VisualMedia, string, MediaType>(media, media.Image, media.MediaType));

    [RelayCommand]
    async Task Back()
    {
        await Shell.Current.GoToAsync("..");
    }
}
