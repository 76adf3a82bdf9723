/*
 * Two view models load the now-playing and upcoming movie trailer lists from TmdbService for
 * display. Both rely on BaseViewModel's shared mediaLists collection and IsBusy flag.
 * TrailersViewModel registers each collection under a page name, and LoadData then queues two
 * MediaList entries whose actions fetch page 1, storing each result in Items as each download
 * finishes. TrailersViewModel1 instead fills the collections directly in InitAsync and publishes
 * the lists only after both fetches succeed. On failure it alerts the user, navigating back when
 * offline and reporting to Sentry otherwise.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Movieverse.Models;
using Movieverse.Services;
using Sentry;
using TMDbLib.Objects.Movies;

namespace Movieverse.ViewModels;

public partial class TrailersViewModel : BaseViewModel
{
    /// <summary>
    /// Each [ObservableProperty] field below gets a generated public property, for example
    /// _backdrop becomes Backdrop, that raises change notifications when set.
    /// </summary>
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
    int _watchProvidersCount;
    public ObservableRangeCollection<WatchableVisualMedia> NowPlayingTrailers { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> UpcomingTrailers { get; } = new();


    public TrailersViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService) : base(tmdbService, connectivity, oClient, storageService)
    {
        // Keys are the same page names that LoadData puts in each MediaList's Page, so a page name
        // resolves to the collection it displays.
        pageToDataMapping = new Dictionary<string, ObservableRangeCollection<WatchableVisualMedia>>()
        {
            {"NowPlayingTrailersPage", NowPlayingTrailers},
            {"UpcomingTrailersPage", UpcomingTrailers}
        };
    }

    protected override void ResetLists()
    {
        // Base state is cleared first, then both trailer collections, so a reload starts from
        // empty lists.
        base.ResetLists();
        NowPlayingTrailers.Clear();
        UpcomingTrailers.Clear();
    }

    protected override async Task LoadData()
    {
        IsBusy = true;
        try
        {
            // The Action lambdas do not run here; they are invoked together below.
            mediaLists.Add(
                new MediaList
                {
                    Title = "Now playing trailers",
                    Page = "NowPlayingTrailersPage",
                    Container = NowPlayingTrailers,
                    Action = () => tmdbService.GetNowPlayingTrailersAsync(1)
                    
                });
            mediaLists.Add(new MediaList
            {
                Title = "Upcoming trailers",
                Page = "UpcomingTrailersPage",
                Container = UpcomingTrailers,
                Action = () => tmdbService.GetUpcomingTrailersAsync(1)
            });

            // Because an assignment expression yields its value, each async lambda returns
            // Task<List<WatchableVisualMedia>>. ToList starts both downloads at once.
            var downloadTasks = mediaLists.Select(async x =>
                x.Items = await x.Action()).ToList();

            while (downloadTasks.Any())
            {
                // WhenAny hands back whichever download finishes first. Removing it lets the loop
                // end once every task has completed.
                Task<List<WatchableVisualMedia>> finishedTask = await Task.WhenAny(downloadTasks);
                downloadTasks.Remove(finishedTask);
            }
            
        }
        finally
        {
            // Set in finally so the busy indicator clears even when a fetch throws.
            IsBusy = false;
        }
    }
}

public partial class TrailersViewModel1 : BaseViewModel
{
    readonly TmdbService tmdbService;
    public ObservableRangeCollection<WatchableVisualMedia> NowPlayingTrailers { get; } = new();
    public ObservableRangeCollection<WatchableVisualMedia> UpcomingTrailers { get; } = new();


    public TrailersViewModel1(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService) : base(tmdbService, connectivity, oClient, storageService)
    {
        this.tmdbService = tmdbService;
    }

    public override async Task InitAsync()
    {
        IsBusy = true;
        try
        {
            ResetLists();
            // Cleared before refilling so AddRange below does not append to items from an earlier
            // load.
            NowPlayingTrailers.Clear();
            UpcomingTrailers.Clear();
            mediaLists = new()
            {
                new MediaList
                {
                    Title = "Now playing trailers",
                    Container = NowPlayingTrailers,
                    Action = () => tmdbService.GetNowPlayingTrailersAsync(1)
                },
                new MediaList
                {
                    Title = "Upcoming trailers",
                    Container = UpcomingTrailers,
                    Action = () => tmdbService.GetUpcomingTrailersAsync(1)
                }
            };

            // Both fetches run concurrently. WhenAll rethrows if either fails, skipping straight
            // to the catch.
            await Task.WhenAll(mediaLists.Select(async x =>
                x.Container.AddRange(await x.Action())));

            // Reached only when both lists loaded, so a failure displays neither.
            MovieListsToDisplay.AddRange(mediaLists);
        }
        catch (Exception exception)
        {
            if (connectivity.NetworkAccess is not NetworkAccess.Internet)
            {
                // The alert is queued on the main thread without awaiting, so navigation back runs
                // without waiting for the user to dismiss it.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.DisplayAlert("No connectivity!",
                        $"Please check internet and try again.", "OK");
                });
                await Shell.Current.GoToAsync("..");
            }
            else
            {
                // Failures with internet available are reported to Sentry before alerting the
                // user.
                SentryHelper.SendException(exception);
                await Shell.Current.DisplayAlert("Something went wrong!",
                    $"Please try to open the app again.", "OK");
            }
        }
        finally
        {
            IsBusy = false;
        }
    }
}
