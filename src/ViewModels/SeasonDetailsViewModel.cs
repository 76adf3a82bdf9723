/*
 * Shows one season of a TV series from data carried in PageParams, and LoadData makes no service
 * calls. LoadData sets the year, the poster and backdrop, and the watchlist and history icons. It
 * then queues cast, video and episode rows whose Items come from the season object. Their Page
 * names match the keys of pageToDataMapping. CreateWatchableMedia builds the season's
 * WatchableVisualMedia from the same PageParams.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Movieverse.Models;
using Movieverse.Services;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.TvShows;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(PageParams), nameof(PageParams))]
public partial class SeasonDetailsViewModel : DetailViewModel
{
    /// <summary>
    /// Set by Shell navigation under the query key "PageParams". LoadData and CreateWatchableMedia
    /// both read its Season, so it must be set before either runs.
    /// </summary>
    [ObservableProperty]
    PageParams _pageParams;

    [ObservableProperty]
    string _releaseYear;

    [ObservableProperty]
    string _image;
    public ObservableRangeCollection<WatchableVisualMedia> Casts { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> Videos { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> Episodes { get; } = [];

    public SeasonDetailsViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService) : base(tmdbService, connectivity, oClient, storageService)
    {
        // Keys equal the Page values given to the rows in LoadData.
        pageToDataMapping = new() {
            { "Casts", Casts },
            { "Videos", Videos },
            { "Episodes", Episodes },
        };
    }

    protected override void ResetLists()
    {
        base.ResetLists();
        Casts.Clear();
        Videos.Clear();
        Episodes.Clear();
    }

    protected override WatchableVisualMedia CreateWatchableMedia()
    {
        // Season.Id.Value throws when the season has no id. The backdrop comes from the series and
        // the poster from the season.
        return new()
        {
            Id = this.PageParams.Season.Id.Value,
            SeriesId = this.PageParams.SeriesId,
            SeriesName = this.PageParams.SeriesName,
            Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), this.PageParams.SeriesBackdrop),
            Name = this.PageParams.Season.Name,
            SeasonNumber = this.PageParams.Season.SeasonNumber,
            MediaType = MediaType.Season,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), this.PageParams.Season.PosterPath)
        };
    }

    protected override async Task LoadData()
    {
        var season = PageParams.Season;

        // Empty when the season has no air date; otherwise only the year is kept.
        ReleaseYear = season.AirDate.HasValue ? season.AirDate.Value.Year.ToString() : "";
        Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), season.PosterPath);
        Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), PageParams.SeriesBackdrop);
        // The filled icon follows the app theme at load time, light or dark. A season not in the
        // watchlist gets the plain "bookmark" icon whatever the theme.
        WatchlistIconSource = _storageService.IsWatchlist(season.Id.Value, MediaType.Season)
                    ? (Microsoft.Maui.Controls.Application.Current.RequestedTheme == AppTheme.Light
                    ? "bookmark_filled_light"
                    : "bookmark_filled_dark")
                    : "bookmark";

        // The same rule applies to history, with the "history" icon names.
        HistoryIconSource = _storageService.IsHistory(season.Id.Value, MediaType.Season)
                  ? (Microsoft.Maui.Controls.Application.Current.RequestedTheme == AppTheme.Light
                  ? "history_filled_light"
                  : "history_filled_dark")
                  : "history";

        // Rows are added with Items already built from the season data, so they need no fetch.
        mediaLists.Add(new()
        {
            Title = "Cast",
            Container = Casts,
            Page = "Casts",
            Items = season.Credits.Cast.ToMediaList().ToList()
        });
        mediaLists.Add(new()
        {
            Title = "Videos",
            Container = Videos,
            Page = "Videos",
            Items = Transformer.Instance.ToMediaList(season.Videos.Results).ToList()
        });
        // Episodes are built with the series id, series name and season as well as their own data.
        mediaLists.Add(new()
        {
            Title = "Episodes",
            Container = Episodes,
            Page = "Episodes",
            Items = season.Episodes.ToMediaList(PageParams.SeriesId, PageParams.SeriesName, season).ToList()
        });
    }
}
