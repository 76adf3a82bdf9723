/*
 * Presents the details of one movie received through navigation. LoadData turns the movie's fields
 * into display strings, fetches the IMDb rating, counts regional watch providers and picks
 * watchlist and history icons. It then adds one MediaList per section (genres, cast, images,
 * videos, recommended, similar), each pairing its items with the collection they belong in.
 * pageToDataMapping ties page names to those collections, and ResetLists empties them all before
 * reuse.
 */
namespace Movieverse.ViewModels;

[QueryProperty(nameof(Media), nameof(Media))]
public partial class MonkeyDetailsViewModel : DetailViewModel
{
    [ObservableProperty]
    string _backdrop;

    [ObservableProperty]
    string _image;

    [ObservableProperty]
    Movie _media;

    [ObservableProperty]
    string _originalLanguage;

    [ObservableProperty]
    string _releaseDate;

    [ObservableProperty]
    string _duration;

    [ObservableProperty]
    string _genreText;

    [ObservableProperty]
    string _releaseYear;

    [ObservableProperty]
    string _imdbRating;

    [ObservableProperty]
    int _watchProvidersCount;

    public ObservableRangeCollection<WatchableVisualMedia> Casts { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> Images { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> Videos { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> Recommended { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> SimilarMovies { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> GenreItems { get; } = new();

    public MonkeyDetailsViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        // Keys are page names; GenreItems has no entry, matching the genre list, which sets no
        // Page.
        pageToDataMapping = new Dictionary<string, ObservableRangeCollection<WatchableVisualMedia>>
        {
            { "CastPage", Casts },
            { "ImagesPage", Images },
            { "RecommendedPage", Recommended },
            { "SimilarPage", SimilarMovies },
            { "Videos", Videos}
        };
    }

    protected override void ResetLists()
    {
        // Clears the base lists first, then every section collection including GenreItems, so a
        // reused view model starts empty.
        base.ResetLists();
        Casts.Clear();
        Images.Clear();
        Recommended.Clear();
        SimilarMovies.Clear();
        Videos.Clear();
        GenreItems.Clear();
    }

    protected override async Task LoadData()
    {
        // A blank code is passed through unchanged; any other code, such as "fr", is replaced by
        // that culture's display name.
        OriginalLanguage = string.IsNullOrWhiteSpace(Media.OriginalLanguage) ? Media.OriginalLanguage : new CultureInfo(Media.OriginalLanguage).DisplayName;
        // A missing release date leaves both the date and year text empty; otherwise the date
        // shows as day, abbreviated month, four-digit year.
        ReleaseDate = Media.ReleaseDate.HasValue ? Media.ReleaseDate.Value.ToString("dd-MMM-yyyy") : "";
        ReleaseYear = Media.ReleaseDate.HasValue ? Media.ReleaseDate.Value.Year.ToString() : "";
        // A runtime of 148 becomes "148 min".
        Duration = Media.Runtime.HasValue ? $"{Media.Runtime} min" : "";
        GenreText = string.Join(", ", Media.Genres.Select(x => x.Name));
        Image = Globals.GetImageSource(prefix: Globals.GetImagePrefix(ImageType.Poster), filePath: Media.PosterPath);
        Backdrop = Globals.GetImageSource(prefix: Globals.GetImagePrefix(ImageType.Backdrop), filePath: Media.BackdropPath);
        ImdbRating = await tmdbService.GetImdbRating(Media.ImdbId);
        // Counts the distinct providers listed for the region in Globals.Reg.
        var watchProviders = GetWatchProviders();
        WatchProvidersCount = watchProviders.Count();
        // A saved movie shows a filled icon chosen for the light or dark theme; otherwise the
        // plain outline icon name is used.
        WatchlistIconSource = _storageService.IsWatchlist(Media.Id, MediaType.Movie) ? Application.Current.RequestedTheme == AppTheme.Light ? "bookmark_filled_light" : "bookmark_filled_dark" : "bookmark";
        HistoryIconSource = _storageService.IsHistory(Media.Id, MediaType.Movie) ? Application.Current.RequestedTheme == AppTheme.Light ? "history_filled_light" : "history_filled_dark" : "history";

        // Genre entries become items of MediaType.Genre carrying the genre's id and name.
        mediaLists.Add(new MediaList()
        {
            Title = "discover",
            Container = GenreItems,
            Items = Media.Genres.Select(x => new WatchableVisualMedia() { Id = x.Id, Name = x.Name, MediaType = MediaType.Genre }).ToList(),
        });

        mediaLists.Add(new MediaList()
        {
            Title = "Cast",
            Container = Casts,
            Page = "CastPage",
            Items = Media.Credits.Cast.ToMediaList(),
        });

        // Every poster item carries the movie's id rather than a per-image id, with its own file
        // path as Image.
        mediaLists.Add(new MediaList()
        {
            Title = "Images",
            Container = Images,
            Page = "ImagesPage",
            Items = Media.Images.Posters.Select(x => new WatchableVisualMedia() { Id = Media.Id, Image = Globals.GetImageSource(prefix: Globals.GetImagePrefix(ImageType.Poster) , filePath: x.FilePath)}).ToList(),
        });

        mediaLists.Add(new MediaList()
        {
            Title = "Videos",
            Container = Videos,
            Page = "Videos",
            Items = Transformer.Instance.ToMediaList(Media.Videos.Results, false),
        });

        mediaLists.Add(new MediaList()
        {
            Title = "Recommended",
            Container = Recommended,
            Page = "RecommendedPage",
            Items = Media.Recommendations.Results.ToMediaList(false),
        });

        mediaLists.Add(new MediaList()
        {
            Title = "Similar",
            Container = SimilarMovies,
            Page = "SimilarPage",
            Items = Media.Similar.Results.ToMediaList(false),
        });
    }

    protected override string ImdbId => Media.ImdbId;

    /// <summary>
    /// Builds the single summary item (id, title, poster) that stands for this movie.
    /// </summary>
    protected override WatchableVisualMedia CreateWatchableMedia()
    => new()
    {
        Id = Media.Id,
        Name = Media.Title,
        Image = Globals.GetImageSource(prefix: Globals.GetImagePrefix(ImageType.Poster), filePath: Media.PosterPath)
    };

    private IEnumerable<WatchProviderItem> GetWatchProviders()
    {
        WatchProviders watchProvider = null;
        // Results may be null at either level; TryGetValue then never runs or leaves watchProvider
        // null, and an empty sequence is returned.
        Media.WatchProviders?.Results?.TryGetValue(Globals.Reg, out watchProvider);

        if (watchProvider is null)
            return [];

        // Missing categories become empty lists so the Concat chain never meets null; these
        // assignments change the provider object held by Media.
        watchProvider.FlatRate = watchProvider.FlatRate ?? [];
        watchProvider.Ads = watchProvider.Ads ?? [];
        watchProvider.Buy = watchProvider.Buy ?? [];
        watchProvider.Rent = watchProvider.Rent ?? [];
        watchProvider.Free = watchProvider.Free ?? [];

        // Order is subscription, free, buy, rent, ads, and DistinctBy keeps the first entry per
        // provider name, so a service offered by subscription and for rent counts once, as
        // subscription.
        var items = watchProvider.FlatRate.
            Concat(watchProvider.Free).
            Concat(watchProvider.Buy).
            Concat(watchProvider.Rent).
            Concat(watchProvider.Ads).DistinctBy(x => x.ProviderName);

        return items;
    }

    public class WatchProviderData
    {
        public string Name { get; set; }
        public string LogoPath { get; set; }
        public string Link { get; set; }
    }
}
