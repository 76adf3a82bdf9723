/*
 * Covers the lists and settings that must outlive a restart, and the discover pickers. State lives
 * in the data folder that AppDriver sets. A test changes that state through host input lines, then
 * Start(fresh: false) opens a new app run on the same folder with the cached settings cleared, so
 * whatever the new run shows must have been saved. Discover checks compare the app's lists with
 * the server's discover query for the same filters.
 */
using Movieverse.ViewModels;
using static Movieverse.Tests.AppDriver;

namespace Movieverse.Tests;

public class WatchlistTests
{
    static readonly string[] Rows = ["Movies", "TV Shows", "Seasons", "Episodes"];

    [Fact]
    public void Movies_shows_seasons_and_episodes_land_in_the_watchlist_and_history_after_a_restart()
    {
        StartHome();
        // A filled icon marks an item as being in the list, and plain names such as bookmark or
        // history mark it as absent.
        Run("GoToDetails TrendingMovies[0]", "AddToWatchlist", "AddToHistory");
        var movie = Vm<MonkeyDetailsViewModel>();
        Assert.Equal(("bookmark_filled_light", "history_filled_light"), (movie.WatchlistIconSource, movie.HistoryIconSource));
        Run("Back", "GoToDetails Popular[0]", "AddToWatchlist", "AddToHistory");
        var show = Vm<SeriesDetailsViewModel>().Media.Name;
        Run("GoToDetails Seasons[0]", "AddToWatchlist", "AddToHistory");
        var season = Vm<SeasonDetailsViewModel>().PageParams.Season.Name;
        Run("GoToDetails Episodes[0]", "AddToWatchlist", "AddToHistory");
        var episode = Vm<EpisodeDetailsViewModel>().EpPageParams.Episode.Name;
        // There is one list per entry of Rows, in the same order, each holding the single title
        // added from that kind of page.
        List<string>[] expected = [[movie.Media.Title], [show], [season], [episode]];

        Start(fresh: false);
        foreach (var tab in new[] { "WatchlistPage", "HistoryPage" })
        {
            Run("tab " + tab);
            // Reading the view model as BaseViewModel lets one check run on both tabs, whose view
            // models differ.
            var rows = Vm<BaseViewModel>().MovieListsToDisplay;
            Assert.Equal(Rows, rows.Select(x => x.Title));
            Assert.Equal(expected, rows.Select(x => x.Container.Select(y => y.Name).ToList()));
        }
    }

    [Fact]
    public void Adding_twice_removes_and_each_season_is_kept_apart()
    {
        StartHome();
        // The second AddToHistory removes the season again, so it stays only in the watchlist.
        Run("GoToDetails Popular[0]", "GoToDetails Seasons[0]", "AddToWatchlist", "AddToHistory", "AddToHistory");
        var season = Vm<SeasonDetailsViewModel>();
        Assert.Equal(("bookmark_filled_light", "history"), (season.WatchlistIconSource, season.HistoryIconSource));
        // Another season of the same show is not marked, so entries are kept per season rather
        // than per show.
        Run("Back", "GoToDetails Seasons[1]");
        Assert.Equal("bookmark", Vm<SeasonDetailsViewModel>().WatchlistIconSource);
        Run("Back", "GoToDetails Seasons[0]");
        Assert.Equal("bookmark_filled_light", Vm<SeasonDetailsViewModel>().WatchlistIconSource);
        Run("AddToWatchlist");
        Assert.Equal("bookmark", Vm<SeasonDetailsViewModel>().WatchlistIconSource);

        Run("tab WatchlistPage");
        // Every row must be empty, because this fresh run added only the season and then removed
        // it from both lists.
        Assert.All(Vm<WatchlistViewModel>().MovieListsToDisplay, x => Assert.Empty(x.Container));
        Run("tab HistoryPage");
        Assert.All(Vm<HistoryViewModel>().MovieListsToDisplay, x => Assert.Empty(x.Container));
    }
}

public class DiscoverTests
{
    [Fact]
    public void Discover_pages_find_the_titles_matching_all_four_pickers()
    {
        StartHome();
        Run("tab DiscoverMoviesPage");
        // This collection is held and checked again after the pickers change, so the view model
        // must refill the same instance rather than swap in a new one.
        var movies = Vm<DiscoverMoviesViewModel>().movies;
        // The defaults are genre 35, 2024 as both start and end year, and language en.
        Assert.Equal(Discover("movie", "primary_release_date", 35, 2024, 2024, "en"), movies.Select(x => x.Name));
        Assert.NotEmpty(movies);
        // The expected query below shows Action as genre 28 and Hindi as hi.
        Run("type Picker1 2010", $"type Picker2 {Year}", "type Picker3 Action", "type Picker4 Hindi");
        Assert.Equal(Year, Vm<DiscoverMoviesViewModel>().EndYear);
        Assert.Equal(Discover("movie", "primary_release_date", 28, 2010, Year, "hi"), movies.Select(x => x.Name));
        Assert.NotEmpty(movies);

        Run("tab DiscoverTvPage");
        var shows = Vm<DiscoverTvViewModel>().movies;
        Assert.Equal(Discover("tv", "first_air_date", 35, 2024, 2024, "en", "name"), shows.Select(x => x.Name));
        Assert.NotEmpty(shows);
        Run("type Picker1 2010", $"type Picker2 {Year}", "type Picker3 Action", "type Picker4 English");
        Assert.Equal(Year, Vm<DiscoverTvViewModel>().EndYear);
        Assert.Equal(Discover("tv", "first_air_date", 28, 2010, Year, "en", "name"), shows.Select(x => x.Name));
        Assert.NotEmpty(shows);
    }

    [Fact]
    public void A_picker_change_reloads_with_the_new_filter()
    {
        StartHome();
        Run("tab DiscoverMoviesPage", "type Picker4 French");
        var vm = Vm<DiscoverMoviesViewModel>();
        // Only the language changes, and the genre and start year keep their defaults.
        Assert.Equal(("fr", 35, 2024), (vm.Language, vm.Genre, vm.StartYear));
        Assert.Equal(Discover("movie", "primary_release_date", 35, 2024, 2024, "fr"), vm.movies.Select(x => x.Name));
        Assert.NotEmpty(vm.movies);
    }

    static readonly int Year = DateTime.Now.Year;

    /// <summary>
    /// Each year bound covers the whole year: the start becomes January 1 and the end becomes
    /// December 31, so both named years are included.
    /// </summary>
    static List<string> Discover(string kind, string date, int genre, int start, int end, string language, string name = "title") =>
        Names(Get($"3/discover/{kind}?with_genres={genre}&{date}.gte={start}-01-01&{date}.lte={end}-12-31&with_original_language={language}&sort_by=popularity.desc"), name);
}

public class SettingsTests
{
    /// <summary>
    /// A fresh run plus two clicks passes the welcome and disclaimer pages and lands on
    /// preferences.
    /// </summary>
    static void OpenPreferences()
    {
        Start();
        Run("Button_OnClicked", "Button_OnClicked");
    }

    [Fact]
    public void Settings_change_language_region_and_quality_and_open_about_rate_and_share()
    {
        OpenPreferences();
        Run("ItemSelected Settings[0]");
        Assert.IsType<Pages.LanguagePopup>(Screen);
        Run("Section_Tapped English", "ItemSelected Settings[1]", "Section_Tapped United States", "ItemSelected Settings[2]", "Section_Tapped High");
        Assert.Equal(["English", "United States", "High"], Vm<PreferencesViewModel>().Settings.Take(3).Select(x => x.Value));

        // Settings[5] opens the About popup, which is bound to a SettingsViewModel.
        Run("ItemSelected Settings[5]");
        var about = Vm<SettingsViewModel>();
        Assert.IsType<Pages.AboutPopup>(Screen);
        Assert.Equal(("Movieverse", "1.0.0"), (about.AppName, about.AppVersion));
        Run("back");
        // Settings[3] and Settings[4] write LAUNCHER and SHARE lines to the captured output.
        var output = Run("ItemSelected Settings[3]", "ItemSelected Settings[4]");
        Assert.Contains("LAUNCHER: https://play.google.com/store/apps/details?id=com.example.moviebuddy", output);
        Assert.Contains("SHARE: Share Movieverse https://play.google.com/store/apps/details?id=com.example.moviebuddy", output);
        Run("OpenTraktProfile");
        Assert.IsType<ViewModels.TraktProfilePage>(Screen);

        // Finishing preferences leads home, which must now load with region US, language en and
        // the original image size.
        Run("Back", "Button_OnClicked");
        var home = Vm<MoviesViewModel>();
        Assert.Equal(Names(Get("3/movie/now_playing?region=US&with_original_language=en")), home.NowPlayingMovies.Select(x => x.Name));
        // Row 2 is the now playing row, and its extra info shows the names of the chosen region
        // and language.
        Assert.Equal(("United States", "English"), (home.MovieListsToDisplay[2].ExtraInfo1, home.MovieListsToDisplay[2].ExtraInfo2));
        Assert.StartsWith("https://image.tmdb.org/t/p/original/", home.TrendingMovies[0].Image);
    }

    [Fact]
    public void A_choice_is_kept_after_a_restart()
    {
        OpenPreferences();
        Run("ItemSelected Settings[0]", "Section_Tapped French", "ItemSelected Settings[1]", "Section_Tapped Korea", "Button_OnClicked");
        // Start clears the cached settings, so these values must come back from the saved data.
        Start(fresh: false);
        Assert.Equal("KR", Globals.Reg);
        Assert.Equal(Names(Get("3/trending/movie/week?with_original_language=fr")), Vm<MoviesViewModel>().TrendingMovies.Select(x => x.Name));
        Assert.Equal("French", Globals.Language);
    }
}
