/*
 * Runs the first-launch walkthrough. InitAsync goes straight to the main page when the cache flag
 * shows the walkthrough was seen. Otherwise it starts a background prefetch and adds three intro
 * screens. Position sets the button label, and NextCommand advances Position until the last
 * screen, where it navigates to the main page and sets the flag.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Movieverse.Services;
using Movieverse.Caching;
using Movieverse.Models;

namespace Movieverse.ViewModels;

public class IntroScreenViewModel(TmdbService tmdbService) : BaseViewModel
{
    private readonly TmdbService _tmdbService = tmdbService;

    public ObservableCollection<IntroScreenModel> IntroScreens { get; set; } = [];

    private int _position;
    public int Position
    {
        get => _position;
        set
        {
            SetProperty(ref _position, value);
            // With three screens the last index is 2, so Position 2 shows "Start" while 0 and 1
            // show "Next".
            ButtonText = value == (IntroScreens.Count - 1) ? "Start" : "Next";
        }
    }

    string _buttonText = "Next";
    public string ButtonText
    {
        get => _buttonText;
        set => SetProperty(ref _buttonText, value);
    }

    public override async Task InitAsync()
    {
        if (LocalCache.Instance.Get("welcomePageSeen") == "true")
        {
            await Shell.Current.GoToAsync("//" + nameof(MainPage), true);
            return;
        }

        // prefetch
        _ = Task.Factory.StartNew(async () =>
        {
            // The prefetch is fire-and-forget: results are discarded, and the calls run one after
            // another for page 1. A failure in one call stops the rest and is never seen by
            // InitAsync.
            await _tmdbService.GetNowPlayingMoviesAsync(1);
            await _tmdbService.GetUpcomingMoviesAsync(1);
            await _tmdbService.GetPopularMoviesAsync(1);
            await _tmdbService.GetTopRatedMoviesAsync(1);
            await _tmdbService.GetPopularPeopleAsync(1);
            await _tmdbService.GetTrendingAsync(1);
        });

        IntroScreens.Add(new IntroScreenModel
        {
            IntroTitle = "Explore movies and TV shows",
            IntroDescription = "Explore trending, now playing, top rated movies and TV shows, and more",
            IntroImage = "media_explore"
        });
        IntroScreens.Add(new IntroScreenModel
        {
            IntroTitle = "Search any movie, TV show or celebrity",
            IntroDescription = "Search and learn about your favorite movie, TV show or celebrity",
            IntroImage = "media_search"
        });
        IntroScreens.Add(new IntroScreenModel
        {
            IntroTitle = "Save your data",
            IntroDescription = "Save your movie/TV shows watchlist, history or favorite celebrity list",
            IntroImage = "media_watchlist"
        });
    }

    public ICommand NextCommand => new Command(async () =>
    {
        if (Position >= IntroScreens.Count - 1)
        {
            await Shell.Current.GoToAsync("//" + nameof(MainPage));
            // The flag is written after navigation, so the next launch takes the early return in
            // InitAsync.
            LocalCache.Instance.Set("welcomePageSeen", "true");
        }
        else
        {
            Position++;
        }
    });
}
