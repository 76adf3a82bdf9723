/*
 * Shows a TV series received through navigation under the query key Media. Its fields are the
 * year, language, poster, backdrop, the number of watch providers in the app's region and the
 * watchlist and history icons. It has five rows: seasons, cast, videos, recommended and similar.
 * LoadData sets the fields and queues each row in mediaLists with its collection and a page name
 * that matches pageToDataMapping, and ResetLists clears them. CreateWatchableMedia gives the
 * series form that the watchlist and history store.
 */
using TMDbLib.Objects.TvShows;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(Media), nameof(Media))]
public partial class SeriesDetailsViewModel : DetailViewModel
{
    [ObservableProperty]
    TvShow _media;

    [ObservableProperty]
    string _image;

    [ObservableProperty]
    string _releaseYear;

    [ObservableProperty]
    string _originalLanguage;

    [ObservableProperty]
    int _watchProvidersCount;

    public ObservableRangeCollection<WatchableVisualMedia> Seasons { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> Casts { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> Videos { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> Recommended { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> SimilarShows { get; } = [];

    public SeriesDetailsViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        pageToDataMapping = new()
        {
            { "SeasonsPage", Seasons },
            { "CastPage", Casts },
            { "Videos", Videos },
            { "RecommendedPage", Recommended },
            { "SimilarPage", SimilarShows }
        };
    }

    /// <summary>
    /// Filled from the ExternalIds appended in TmdbService.GetTvShowAsync; null when missing.
    /// </summary>
    protected override string ImdbId => Media.ExternalIds?.ImdbId;

    protected override void ResetLists()
    {
        base.ResetLists();
        Seasons.Clear();
        Casts.Clear();
        Videos.Clear();
        Recommended.Clear();
        SimilarShows.Clear();
    }

    protected override Task LoadData()
    {
        // Only the year of the first air date is kept; no date gives an empty string.
        ReleaseYear = Media.FirstAirDate.HasValue ? Media.FirstAirDate.Value.Year.ToString() : "";
        // A code such as "fr" becomes its culture's display name; a blank code is kept as it is.
        OriginalLanguage = string.IsNullOrWhiteSpace(Media.OriginalLanguage) ? Media.OriginalLanguage : new CultureInfo(Media.OriginalLanguage).DisplayName;
        Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), Media.PosterPath);
        Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), Media.BackdropPath);
        WatchProviders watchProviders = null;
        // Only Globals.Reg's providers are used; a missing region or missing results leave it
        // null, and the count becomes 0.
        Media.WatchProviders?.Results?.TryGetValue(Globals.Reg, out watchProviders);
        // Providers are counted by distinct name: three entries with two names count 2.
        WatchProvidersCount = watchProviders is null ? 0 : watchProviders.ToMediaList().DistinctBy(x => x.Name).Count();
        // Icons come from the same item the toggle commands store, so they agree with storage.
        UpdateIcons(CreateWatchableMedia());

        // Seasons get the series id and backdrop; the series name is then set on each.
        var seasons = Media.Seasons.ToMediaList(Media.Id, Media.BackdropPath).ToList();
        seasons.ForEach(x => x.SeriesName = Media.Name);

        mediaLists.Add(new() { Title = "Seasons", Container = Seasons, Page = "SeasonsPage", Items = seasons });
        mediaLists.Add(new() { Title = "Cast", Container = Casts, Page = "CastPage", Items = Media.Credits.Cast.ToMediaList().ToList() });
        // Videos keep every type (onlyTrailers false), unlike the trailer rows.
        mediaLists.Add(new() { Title = "Videos", Container = Videos, Page = "Videos", Items = Transformer.Instance.ToMediaList(Media.Videos.Results, false) });
        mediaLists.Add(new() { Title = "Recommended", Container = Recommended, Page = "RecommendedPage", Items = Media.Recommendations.Results.ToMediaList() });
        mediaLists.Add(new() { Title = "Similar", Container = SimilarShows, Page = "SimilarPage", Items = Media.Similar.Results.ToMediaList() });
        return Task.CompletedTask;
    }

    protected override WatchableVisualMedia CreateWatchableMedia() => new()
    {
        Id = Media.Id,
        Name = Media.Name,
        MediaType = MediaType.Tv,
        SeriesName = Media.Name,
        Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), Media.PosterPath),
        Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), Media.BackdropPath)
    };
}
