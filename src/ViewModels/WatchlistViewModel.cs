/*
 * Presents the user's stored watchlists as four sections: movies, TV shows, seasons and episodes.
 * The constructor links each page name to its collection. LoadData queues one section description
 * per media type, giving its title, target collection, page name and items read from storage.
 * ResetLists empties the collections after the base reset. The collections are get-only and
 * created once, so bindings to them stay valid across reloads.
 */
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Networking;
using Movieverse.Models;
using Movieverse.Services;

namespace Movieverse.ViewModels;

public partial class WatchlistViewModel : BaseViewModel
{
    public ObservableRangeCollection<WatchableVisualMedia> MovieWatchlist { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> TvShowWatchlist { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> SeasonWatchlist { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> EpisodeWatchlist { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> FavoritePeople { get; } = new();

    public WatchlistViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        // Keys must equal the Page values set in LoadData, and the values are the same collection
        // instances used there as Container.
        pageToDataMapping = new()
        {
            { "MoviesPage", MovieWatchlist },
            { "SeriesPage", TvShowWatchlist },
            { "SeasonsPage", SeasonWatchlist },
            { "EpisodesPage", EpisodeWatchlist }
        };
    }

    protected override void ResetLists()
    {
        base.ResetLists();

        MovieWatchlist.Clear();
        TvShowWatchlist.Clear();
        SeasonWatchlist.Clear();
        EpisodeWatchlist.Clear();
        FavoritePeople.Clear();
    }

    protected override Task LoadData()
    {
        // Each ToList snapshots the stored watchlist at the moment loading runs; all the work is
        // synchronous, hence the already completed task returned below.
        mediaLists.Add(new()
        {
            Title = "Movies",
            Container = MovieWatchlist,
            Page = "MoviesPage",
            Items = _storageService.GetWatchlist(MediaType.Movie).ToList()
        });
        mediaLists.Add(new()
        {
            Title = "TV Shows",
            Container = TvShowWatchlist,
            Page = "SeriesPage",
            Items = _storageService.GetWatchlist(MediaType.Tv).ToList()
        });
        mediaLists.Add(new()
        {
            Title = "Seasons",
            Container = SeasonWatchlist,
            Page = "SeasonsPage",
            Items = _storageService.GetWatchlist(MediaType.Season).ToList()
        });
        mediaLists.Add(new()
        {
            Title = "Episodes",
            Container = EpisodeWatchlist,
            Page = "EpisodesPage",
            Items = _storageService.GetWatchlist(MediaType.Episode).ToList()
        });

        return Task.CompletedTask;
    }

    /// <summary>
    /// The toolkit generates an IsRefreshing property with change notification from this field.
    /// </summary>
    [ObservableProperty]
    private bool _isRefreshing;
}
