/*
 * Shows one TV episode's details from the episode object passed in by navigation. LoadData fills
 * the date, the season/episode label, poster, backdrop and watchlist/history icons from that
 * object and the local store, then queues a single "Guest Stars" list. The constructor maps page
 * keys to the Casts, Videos and Episodes collections, and each queued list names its target
 * collection through the same key. CreateWatchableMedia builds the record for this episode from
 * the same navigation parameters.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Networking;
using Movieverse.Models;
using Movieverse.Services;
using TMDbLib.Objects.TvShows;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(EpPageParams), nameof(EpPageParams))]
public partial class EpisodeDetailsViewModel : DetailViewModel
{
    [ObservableProperty]
    private EpPageParams _epPageParams;

    [ObservableProperty]
    private string _releaseDate;

    [ObservableProperty]
    private string _parent;

    [ObservableProperty]
    private string _image;

    public ObservableRangeCollection<WatchableVisualMedia> Casts { get; } = [];

    public ObservableRangeCollection<WatchableVisualMedia> Videos { get; } = [];

    public ObservableRangeCollection<WatchableVisualMedia> Episodes { get; } = [];

    public EpisodeDetailsViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        // Each key must equal the Page value of a queued MediaList, as "Casts" does in LoadData,
        // or that list has no collection to resolve to.
        pageToDataMapping = new Dictionary<string, ObservableRangeCollection<WatchableVisualMedia>>
        {
            ["Casts"] = Casts,
            ["Videos"] = Videos,
            ["Episodes"] = Episodes
        };
    }

    protected override void ResetLists()
    {
        base.ResetLists();
        Casts.Clear();
        Videos.Clear();
        Episodes.Clear();
    }

    /// <summary>
    /// Image and Backdrop both come from the episode's StillPath and differ only in size prefix.
    /// Series id and name come from the navigation parameters, not from the episode object.
    /// </summary>
    protected override WatchableVisualMedia CreateWatchableMedia() => new WatchableVisualMedia
    {
        Id = EpPageParams.Episode.Id,
        Name = EpPageParams.Episode.Name,
        MediaType = MediaType.Episode,
        Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), EpPageParams.Episode.StillPath),
        Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), EpPageParams.Episode.StillPath),
        EpisodeNumber = EpPageParams.Episode.EpisodeNumber,
        SeasonNumber = EpPageParams.Episode.SeasonNumber,
        SeriesId = EpPageParams.SeriesId,
        SeriesName = EpPageParams.SeriesName
    };

    protected override async Task LoadData()
    {
        var episode = EpPageParams.Episode;
        // An air date of 5 March 2021 becomes "05-Mar-2021", with the month name taken from the
        // current culture. A missing date gives an empty string.
        ReleaseDate = episode.AirDate.HasValue ? episode.AirDate.Value.ToString("dd-MMM-yyyy") : "";
        Parent = $"Season {episode.SeasonNumber} / Episode {episode.EpisodeNumber}";
        Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), EpPageParams.SeasonPosterPath);
        Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), episode.StillPath);
        // The filled icon is used only when the episode is stored, and the light or dark variant
        // follows the current theme. Otherwise the plain icon is used. The next line applies the
        // same pattern to history.
        WatchlistIconSource = _storageService.IsWatchlist(episode.Id, MediaType.Episode) ? Application.Current.RequestedTheme == AppTheme.Light ? "bookmark_filled_light" : "bookmark_filled_dark" : "bookmark";
        HistoryIconSource = _storageService.IsHistory(episode.Id, MediaType.Episode) ? Application.Current.RequestedTheme == AppTheme.Light ? "history_filled_light" : "history_filled_dark" : "history";

        mediaLists.Add(new MediaList
        {
            Title = "Guest Stars",
            Container = Casts,
            Page = "Casts",
            Items = [.. episode.GuestStars.ToMediaList()]
        });
    }
}
