/*
 * Builds the history screen from local storage only. LoadData queues four lists, one per media
 * type, and each points at its collection and at a page key that matches the constructor's
 * mapping. It returns an already completed task because nothing is awaited.
 */
using System.Net.Http.Json;
using System.Text.Json;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Networking;
using Movieverse.Caching;
using Movieverse.Services;
using Movieverse.Models;

namespace Movieverse.ViewModels;

public partial class HistoryViewModel : BaseViewModel
{
    [ObservableProperty]
    private bool _isRefreshing;

    public ObservableRangeCollection<WatchableVisualMedia> MovieHistory { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> TvShowHistory { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> SeasonHistory { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> EpisodeHistory { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> FavoritePeople { get; } = [];

    public HistoryViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        // Each key is the Page value of one MediaList in LoadData, so renaming a key here means
        // renaming it there too.
        pageToDataMapping = new Dictionary<string, ObservableRangeCollection<WatchableVisualMedia>>
        {
            ["MoviesPage"] = MovieHistory,
            ["SeriesPage"] = TvShowHistory,
            ["SeasonsPage"] = SeasonHistory,
            ["EpisodesPage"] = EpisodeHistory
        };
    }

    /// <summary>
    /// The base lists are cleared first, then every collection of this class, so a reload starts
    /// empty.
    /// </summary>
    protected override void ResetLists()
    {
        base.ResetLists();
        MovieHistory.Clear();
        TvShowHistory.Clear();
        SeasonHistory.Clear();
        EpisodeHistory.Clear();
        FavoritePeople.Clear();
    }

    protected override Task LoadData()
    {
        // Lists are queued in display order: movies, TV shows, seasons, episodes. Each takes a
        // ToList snapshot of the stored history for one MediaType.
        mediaLists.Add(new MediaList
        {
            Title = "Movies",
            Container = MovieHistory,
            Page = "MoviesPage",
            Items = _storageService.GetHistorylist(MediaType.Movie).ToList()
        });
        mediaLists.Add(new MediaList
        {
            Title = "TV Shows",
            Container = TvShowHistory,
            Page = "SeriesPage",
            Items = _storageService.GetHistorylist(MediaType.Tv).ToList()
        });
        mediaLists.Add(new MediaList
        {
            Title = "Seasons",
            Container = SeasonHistory,
            Page = "SeasonsPage",
            Items = _storageService.GetHistorylist(MediaType.Season).ToList()
        });
        mediaLists.Add(new MediaList
        {
            Title = "Episodes",
            Container = EpisodeHistory,
            Page = "EpisodesPage",
            Items = _storageService.GetHistorylist(MediaType.Episode).ToList()
        });
        return Task.CompletedTask;
    }
}
