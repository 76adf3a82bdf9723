/*
 * Builds rows of movies, TV shows and people. Each row is a MediaList entry that pairs a title and
 * a page route with one of the observable containers declared here. LoadData queues every row in
 * mediaLists and fetches the first pages at the same time through TmdbService. The discover row is
 * filled up front with a Trailers item plus the movie genres, so it is not fetched. The LoadMore
 * command later finds a row by its route, raises its page number and appends the next page through
 * LoadDataByPageRoute.
 */
using CommunityToolkit.Mvvm.Input;
using Movieverse.Models;
using Movieverse.Services;
using OMDbApiNet.Model;
using System.Text.Json.Nodes;

namespace Movieverse.ViewModels {
    public partial class MoviesViewModel : BaseViewModel
        {
        /// <summary>
        /// Movie rows and the popular-people row; each is the Container of one MediaList entry in
        /// LoadData and a value in pageToDataMapping.
        /// </summary>
        public ObservableRangeCollection<WatchableVisualMedia> NowPlayingMovies { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> TrendingMovies { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> UpcomingMovies { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> PopularMovies { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> TopRatedMovies { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> PopularPersons { get; } = [];

        /// <summary>
        /// TV show rows, plus DiscoverItems, which backs the discover row and, unlike the others,
        /// has no pageToDataMapping entry and no page route.
        /// </summary>
        public ObservableRangeCollection<WatchableVisualMedia> NetflixOriginals { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> AmazonPrimeOriginals { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> OnTheAir { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> Trending { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> AiringToday { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> Popular { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> TopRated { get; } = [];
        public ObservableRangeCollection<WatchableVisualMedia> DiscoverItems { get; } = [];

        public MoviesViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
            : base(tmdbService, connectivity, oClient, storageService)
        {
            // Keys are PageType member names as strings, and they must equal the Page strings used
            // in LoadData and LoadDataByPageRoute (for example "OnTheAir"), so renaming an enum
            // member without its route breaks the match.
            pageToDataMapping = new()
            {
                { PageType.TrendingMoviesPage.ToString(), TrendingMovies},
                { PageType.NowPlayingMoviesPage.ToString(), NowPlayingMovies},
                { PageType.UpcomingMoviesPage.ToString(), UpcomingMovies},
                { PageType.PopularMoviesPage.ToString(), PopularMovies},
                { PageType.TopRatedMoviesPage.ToString(), TopRatedMovies},
                { PageType.PopularPersonsPage.ToString(), PopularPersons},

                { PageType.NetflixOriginalsPage.ToString(), NetflixOriginals},
                { PageType.AmazonPrimeOriginalsPage.ToString(), AmazonPrimeOriginals},
                { PageType.OnTheAir.ToString(), OnTheAir},
                { PageType.Trending.ToString(), Trending},
                { PageType.AiringToday.ToString(), AiringToday},
                { PageType.Popular.ToString(), Popular},
                { PageType.TopRated.ToString(), TopRated},
            };
        }

        protected override void ResetLists()
        {
            // Base lists are cleared first, then every container here, including DiscoverItems.
            base.ResetLists();

            TrendingMovies.Clear();
            NowPlayingMovies.Clear();
            UpcomingMovies.Clear();
            PopularMovies.Clear();
            TopRatedMovies.Clear();
            PopularPersons.Clear();

            OnTheAir.Clear();
            AiringToday.Clear();
            NetflixOriginals.Clear();
            AmazonPrimeOriginals.Clear();
            Popular.Clear();
            TopRated.Clear();
            DiscoverItems.Clear();
        }

        protected override async Task LoadData()
        {
            // Region and language are read once, so every row queued in this call uses the same
            // values.
            var reg = Globals.Region;
            var lang = Globals.Language;

            // The name-only Trailers item goes ahead of the genres, so the discover row is never
            // empty, even when the genre list is.
            var discoverList = new List<WatchableVisualMedia>
            {
                new()
                {
                    Name = "Trailers",
                }
            };
            // Awaited before any row is queued, so an exception here ends LoadData before any
            // other fetch starts.
            discoverList.AddRange(await tmdbService.GetMovieGenresAsync());

            // Entries are appended to mediaLists. The Page strings also serve as LoadMore routes,
            // and each Action fetches a first page without a page number. For the now-playing and
            // upcoming rows the language "All" is sent as an empty string in ExtraInfo2, and some
            // rows carry no region or language extras at all.
            mediaLists.AddRange([
            new() { Title = "Trending movies", Page = "TrendingMoviesPage", Container = TrendingMovies, Action = () => tmdbService.GetTrendingAsync() },
            new() { Title = "discover", Container = DiscoverItems, Items = discoverList },
            new() { Title = "Now playing movies", Page = "NowPlayingMoviesPage", Container = NowPlayingMovies, Action = () => tmdbService.GetNowPlayingMoviesAsync(), ExtraInfo1 = reg, ExtraInfo2 = lang=="All"?"":lang},
            new() { Title = "Upcoming movies", Page = "UpcomingMoviesPage", Container = UpcomingMovies, Action = () => tmdbService.GetUpcomingMoviesAsync(), ExtraInfo1 = reg, ExtraInfo2 = lang=="All"?"":lang},
            new() { Title = "Popular movies", Page = "PopularMoviesPage", Container = PopularMovies, Action = () => tmdbService.GetPopularMoviesAsync()},
            new() { Title = "Top rated movies", Page = "TopRatedMoviesPage", Container = TopRatedMovies, Action = () => tmdbService.GetTopRatedMoviesAsync()},
            new() { Title = "On The Air TV shows", Page = "OnTheAir", Container = OnTheAir, Action = () => tmdbService.GetTvShowsOnTheAirAsync(), ExtraInfo1 = lang},
            new() { Title = "Airing Today TV shows", Page = "AiringToday", Container = AiringToday, Action = () => tmdbService.GetTvShowsAiringTodayAsync(), ExtraInfo1 = lang},
            new() { Title = "Netflix originals TV shows", Page = "NetflixOriginalsPage", Container = NetflixOriginals, Action = () => tmdbService.GetNetflixOriginalsAsync(), ExtraInfo1 = lang},
            new() { Title = "Prime Originals TV shows", Page = "AmazonPrimeOriginalsPage", Action = () => tmdbService.GetAmazonOriginalsAsync(), Container = AmazonPrimeOriginals, ExtraInfo1 = lang},
            new() { Title = "Popular TV shows", Page = "Popular", Action = () => tmdbService.GetTvShowsPopularAsync(), Container = Popular, ExtraInfo1 = lang},
            new() { Title = "Top Rated TV shows", Page = "TopRated", Action = () => tmdbService.GetTvShowsTopRatedAsync(), Container = TopRated},
            new() { Title = "Popular people", Page = "PopularPersonsPage", Container = PopularPersons, Action = () => tmdbService.GetPopularPeopleAsync()},
            ]);

            // One task per row. A row that already has Items, which here is only the discover row,
            // is skipped, so its unset Action is never called. All other rows start fetching at
            // once.
            var downloadTasks = mediaLists.Select(async (x) =>
            {
                if (x.Items == null || !x.Items.Any())
                    x.Items = await x.Action();
            }).ToList();
            // Removing each task once it finishes waits until all of them are done. WhenAny
            // returns a faulted task without rethrowing, so a failed fetch leaves that row's Items
            // unset and does not end LoadData.
            while (downloadTasks.Any())
            {
                var keepGoing = await Task.WhenAny(downloadTasks);
                downloadTasks.Remove(keepGoing);
            }
        }

        /// <summary>
        /// Wraps a list copy of the given items in an already completed task.
        /// </summary>
        private Task<IEnumerable<IMedia>> GetData(IEnumerable<IMedia> items)
        {
            return Task.FromResult(items.ToList() as IEnumerable<IMedia>);
        }

        /// <summary>
        /// Appends the next page of results to a row's container. The TmdbService call is chosen by
        /// the row's Page route and is passed the row's current PageNumber.
        /// </summary>
        private async Task LoadDataByPageRoute(MediaList list)
        {
            // IsBusy stays true for the whole fetch and is reset in finally, whether the fetch
            // succeeds, fails or the route is unknown.
            IsBusy = true;
            try
            {
                switch (list.Page)
                {
                    case "TrendingMoviesPage":
                        list.Container.AddRange(await tmdbService.GetTrendingAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "NowPlayingMoviesPage":
                        list.Container.AddRange(await tmdbService.GetNowPlayingMoviesAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "UpcomingMoviesPage":
                        list.Container.AddRange(await tmdbService.GetUpcomingMoviesAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "PopularMoviesPage":
                        list.Container.AddRange(await tmdbService.GetPopularMoviesAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "TopRatedMoviesPage":
                        list.Container.AddRange(await tmdbService.GetTopRatedMoviesAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "PopularPersonsPage":
                        list.Container.AddRange(await tmdbService.GetPopularPeopleAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "OnTheAir":
                        list.Container.AddRange(await tmdbService.GetTvShowsOnTheAirAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "AiringToday":
                        list.Container.AddRange(await tmdbService.GetTvShowsAiringTodayAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "NetflixOriginalsPage":
                        list.Container.AddRange(await tmdbService.GetNetflixOriginalsAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "AmazonPrimeOriginalsPage":
                        list.Container.AddRange(await tmdbService.GetAmazonOriginalsAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "Popular":
                        list.Container.AddRange(await tmdbService.GetTvShowsPopularAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;
                    case "TopRated":
                        list.Container.AddRange(await tmdbService.GetTvShowsTopRatedAsync(list.PageNumber), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                        break;

                    // An unmatched route, including a row with no Page, adds nothing, and its
                    // raised PageNumber is kept.
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                // Undoes the increment made by LoadMore, so a retry asks for the same page: from
                // 2, a failed request for page 3 sets it back to 2, and the next call requests 3
                // again.
                list.PageNumber--;
                await ShowError(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The toolkit generates a LoadMoreCommand from this method; its parameter is a row's Page
        /// route.
        /// </summary>
        [RelayCommand]
        private async Task LoadMore(string pageRoute)
        {
            // Only the first row with that route is used; an unknown route does nothing.
            var list = mediaLists.FirstOrDefault(x => x.Page == pageRoute);
            if (list != null)
            {
                // Raised before the fetch, which reads it; LoadDataByPageRoute lowers it again if
                // the fetch throws.
                list.PageNumber++;
                await LoadDataByPageRoute(list);
            }
        }
    }

    /// <summary>
    /// Holds only a title.
    /// </summary>
    public class DiscoverItem
    {
        public string Title { get; set; }
    }
}
