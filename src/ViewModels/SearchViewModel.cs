/*
 * Runs searches through TmdbService and shows the results as three rows: movies, TV shows and
 * people. PerformSearch stores the query and schedules InitAsync on the main thread. When the
 * query is not blank, FillMediaLists runs one search, splits the results by type and replaces
 * mediaLists before the base fill. Opening a details page records the item in the stored search
 * history.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Movieverse.Models;
using Movieverse.Services;
using Sentry;
using System.Collections.Specialized;

namespace Movieverse.ViewModels
{
    public partial class SearchViewModel : BaseViewModel
    {
        private readonly StorageService _storageService;
        private readonly TmdbService _tmdbService;

        [ObservableProperty]
        string _searchQuery;

        public ObservableRangeCollection<WatchableVisualMedia> SearchedMovies { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> SearchedTvShows { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> SearchedPersons { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> SearchHistory { get; } = [];

        public SearchViewModel(TmdbService tmdbService, StorageService storageService, IConnectivity connectivity, OClient oClient) : base(tmdbService, connectivity, oClient, storageService)
        {
            _tmdbService = tmdbService;
            _storageService = storageService;
            // History is read from storage only once, at construction.
            SearchHistory.AddRange(_storageService.GetSearchHistory(), NotifyCollectionChangedAction.Add);
        }

        protected override async Task FillMediaLists()
        {
            // A blank query builds no search rows and leaves mediaLists as it is for the base
            // fill.
            if (string.IsNullOrWhiteSpace(SearchQuery))
            {
                await base.FillMediaLists();
                return;
            }
            
            // Only page 1 is requested. The one result set mixes movies, TV shows and people, and
            // OfType splits them by runtime type, dropping any other kind.
            var searchResult = await _tmdbService.SearchMovies(SearchQuery, 1);
            var movies = searchResult.Results.OfType<TMDbLib.Objects.Search.SearchMovie>();
            var tvShows = searchResult.Results.OfType<TMDbLib.Objects.Search.SearchTv>();
            var persons = searchResult.Results.OfType<TMDbLib.Objects.Search.SearchPerson>();
            // Assigned rather than appended, so rows from an earlier search are replaced.
            mediaLists = [
                new() { Title = "Movies", Items = movies.ToMediaList(), Container = SearchedMovies},
                new() { Title = "TV Shows", Items = tvShows.ToMediaList(), Container = SearchedTvShows},
                new() { Title = "People", Items = persons.ToMediaList(), Container = SearchedPersons},
                ];
            await base.FillMediaLists();
        }

        protected override void ResetLists()
        {
            base.ResetLists();
            SearchedMovies.Clear();
            SearchedTvShows.Clear();
            SearchedPersons.Clear();
        }

        protected override Task GoToDetails(WatchableVisualMedia media)
        {
            // A null item is not stored but is still passed on to the base.
            if (media != null)
                StorageService.AddToSearchHistory(media);
            return base.GoToDetails(media);
        }

        [RelayCommand]
        public async Task PerformSearch(string query)
        {
            SearchQuery = query;

            // Queued and not awaited, so the command completes before the search runs. The Sentry
            // message goes out only after InitAsync has finished.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await InitAsync();
                SentryHelper.Send(() =>
                {
                    SentrySdk.CaptureMessage($"PerformSearch query: {query}");
                });
            });
        }
    }
}
