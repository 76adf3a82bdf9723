/*
 * Checks onboarding, back handling, the home rows, paging, see-all, server failures, search and
 * the HTTP helper. Each test starts a new app run through AppDriver, drives it with host input
 * lines and reads the captured console output for ALERT lines. Expected lists come from the server
 * through the same queries the app is expected to make, with region IN as the default.
 */
using Movieverse.Models;
using Movieverse.Pages;
using Movieverse.ViewModels;
using static Movieverse.Tests.AppDriver;

namespace Movieverse.Tests;

public class StartTests
{
    [Fact]
    public void Onboarding_leads_home_once_and_later_starts_skip_it()
    {
        Start();
        Assert.IsType<WelcomePage>(Screen);
        Run("Button_OnClicked");
        Assert.IsType<DisclaimerPage>(Screen);
        Run("Button_OnClicked");
        // The preferences page shows six settings before home.
        Assert.Equal(6, Vm<PreferencesViewModel>().Settings.Count);
        Run("Button_OnClicked");
        Assert.Equal(13, Vm<MoviesViewModel>().MovieListsToDisplay.Count);

        // A second run on the same data folder skips onboarding and goes straight home with its
        // rows loaded.
        Start(fresh: false);
        Assert.IsType<MainPage>(Screen);
        Assert.NotEmpty(Vm<MoviesViewModel>().TrendingMovies);
    }

    [Fact]
    public void Back_on_a_tab_goes_home_and_on_home_asks_to_exit()
    {
        StartHome();
        foreach (var tab in new[] { "WatchlistPage", "HistoryPage", "FavoritePeoplePage", "DiscoverMoviesPage", "DiscoverTvPage" })
        {
            Run("tab " + tab);
            Assert.Equal(tab, Screen.GetType().Name);
            Run("back");
            Assert.IsType<MainPage>(Screen);
        }
        // Back on home only asks to exit, and the main page stays on screen.
        Assert.Contains("ALERT: Exit Movieverse?", Run("back"));
        Assert.IsType<MainPage>(Screen);
    }
}

public class HomeTests
{
    [Fact]
    public void Home_rows_come_from_the_server_and_refresh_does_not_double_them()
    {
        StartHome();
        var vm = Vm<MoviesViewModel>();
        Assert.Equal(["Trending movies", "discover", "Now playing movies", "Upcoming movies", "Popular movies", "Top rated movies",
            "On The Air TV shows", "Airing Today TV shows", "Netflix originals TV shows", "Prime Originals TV shows",
            "Popular TV shows", "Top Rated TV shows", "Popular people"], vm.MovieListsToDisplay.Select(x => x.Title));
        Assert.Equal(Names(Get("3/trending/movie/week")), vm.TrendingMovies.Select(x => x.Name));
        Assert.Equal(Names(Get("3/movie/now_playing?region=IN")), vm.NowPlayingMovies.Select(x => x.Name));
        Assert.Equal(Names(Get("3/movie/upcoming?region=IN")), vm.UpcomingMovies.Select(x => x.Name));
        Assert.Equal(Names(Get("3/discover/tv?with_networks=213"), "name"), vm.NetflixOriginals.Select(x => x.Name));
        Assert.Equal(Names(Get("3/person/popular"), "name"), vm.PopularPersons.Select(x => x.Name));
        // The discover chips are Trailers followed by every movie genre, in server order.
        Assert.Equal(["Trailers", .. Get("3/genre/movie/list")["genres"]!.Select(x => (string)x["name"])], vm.DiscoverItems.Select(x => x.Name));
        Assert.All(vm.TrendingMovies, x => Assert.Equal(x.Id.ToString(), x.IdString));
        var counts = vm.MovieListsToDisplay.Select(x => x.Container.Count).ToList();
        // No row may be empty, because an empty row would hide any doubling in the refresh check
        // below.
        Assert.DoesNotContain(0, counts);

        Run("Init");
        // Counts must match after Init; for example, a row of 20 stays at 20 rather than growing
        // to 40, which shows that a reload replaces rows instead of appending to them.
        Assert.Equal(counts, vm.MovieListsToDisplay.Select(x => x.Container.Count));
    }

    [Fact]
    public void Load_more_appends_the_next_page_of_that_row()
    {
        StartHome();
        var vm = Vm<MoviesViewModel>();
        var nowPlaying = vm.NowPlayingMovies.Count;
        Run("LoadMore PopularMoviesPage");
        // Load more appends page 2 after page 1 of the same row.
        Assert.Equal([.. Names(Get("3/movie/popular?page=1")), .. Names(Get("3/movie/popular?page=2"))], vm.PopularMovies.Select(x => x.Name));
        Assert.True(vm.PopularMovies.Count > 20);
        // Other rows must not change.
        Assert.Equal(nowPlaying, vm.NowPlayingMovies.Count);

        // Popular is the TV row.
        Run("LoadMore Popular");
        Assert.Equal([.. Names(Get("3/tv/popular?page=1"), "name"), .. Names(Get("3/tv/popular?page=2"), "name")], vm.Popular.Select(x => x.Name));
        Assert.True(vm.Popular.Count > 20);
    }

    [Fact]
    public void Load_more_with_the_server_down_says_so_and_the_next_try_gets_that_page()
    {
        StartHome();
        var vm = Vm<MoviesViewModel>();
        // The failed load raises an alert, and the retry must then give exactly pages 1 and 2, so
        // the failed try added nothing and did not skip page 2.
        Assert.Contains("ALERT: Something went wrong!", RunWithServerDown("LoadMore TopRatedMoviesPage"));
        Run("LoadMore TopRatedMoviesPage");
        Assert.Equal([.. Names(Get("3/movie/top_rated?page=1")), .. Names(Get("3/movie/top_rated?page=2"))], vm.TopRatedMovies.Select(x => x.Name));
    }

    [Fact]
    public void See_all_lists_the_row_and_back_returns_home()
    {
        StartHome();
        var row = Vm<MoviesViewModel>().TopRatedMovies.Select(x => x.Name).ToList();
        Run("GoToPage TopRatedMoviesPage");
        Assert.Equal(row, Vm<ItemsViewModel>().DataCollection.Select(x => x.Name));
        Run("Back");
        Assert.IsType<MainPage>(Screen);
    }

    [Fact]
    public void Server_down_shows_something_went_wrong_and_leaves_home_not_busy()
    {
        // FreePort gives a port that is closed again at once, so TMDB requests fail to connect
        // while OMDb still points at the running server.
        Start(tmdbUrl: $"http://127.0.0.1:{FreePort()}/");
        var output = Run("Button_OnClicked", "Button_OnClicked", "Button_OnClicked");
        Assert.Contains("ALERT: Something went wrong!", output);
        Assert.False(Vm<MoviesViewModel>().IsBusy);
        // After the failure, home must not stay busy and must show no rows.
        Assert.Empty(Vm<MoviesViewModel>().MovieListsToDisplay);
    }
}

public class SearchTests
{
    static void OpenSearch()
    {
        StartHome();
        Run("SearchBar_OnFocused");
        // Focusing the search bar opens TestPage, the search screen.
        Assert.IsType<TestPage>(Screen);
    }

    [Fact]
    public void Search_fills_movies_shows_and_people_rows_with_the_matches()
    {
        OpenSearch();
        Run("PerformSearch Star");
        var results = Get("3/search/multi?query=Star")["results"]!;
        var rows = Vm<SearchViewModel>().MovieListsToDisplay.ToDictionary(x => x.Title, x => x.Container.Select(y => y.Name).ToList());
        // Multi-search results are split by media_type: movies by title, and shows and people by
        // name, each in server order.
        Assert.Equal(results.Where(x => (string)x["media_type"] == "movie").Select(x => (string)x["title"]), rows["Movies"]);
        Assert.Equal(results.Where(x => (string)x["media_type"] == "tv").Select(x => (string)x["name"]), rows["TV Shows"]);
        Assert.Equal(results.Where(x => (string)x["media_type"] == "person").Select(x => (string)x["name"]), rows["People"]);
        Assert.All(rows.Values, Assert.NotEmpty);

        // A search with no query clears every row without an alert.
        var output = Run("PerformSearch");
        Assert.Empty(Vm<SearchViewModel>().MovieListsToDisplay);
        Assert.DoesNotContain("ALERT", output);
    }

    [Fact]
    public void An_opened_result_is_kept_in_recent_searches_until_cleared()
    {
        OpenSearch();
        Run("PerformSearch Star", "GoToDetails SearchedPersons[0]");
        var person = Vm<CastDetailsViewModel>().Person.Name;
        Run("Back", "GoToDetails SearchedMovies[0]");
        var movie = Vm<MonkeyDetailsViewModel>().Media.Title;
        Run("Back", "Back");
        Start(fresh: false);
        Run("SearchBar_OnFocused");
        // After a restart, the recent searches keep the opened results, latest first.
        Assert.Equal([movie, person], Vm<SearchViewModel>().SearchHistory.Select(x => x.Name));

        Run("Button_OnClicked");
        Assert.Empty(Vm<SearchViewModel>().SearchHistory);
        Run("back");
        Run("SearchBar_OnFocused");
        // Reopening the search page shows the history still cleared.
        Assert.Empty(Vm<SearchViewModel>().SearchHistory);
    }
}

public class HttpTests
{
    [Fact]
    public async Task A_failed_request_gives_its_message_when_capture_is_asked()
    {
        // With the default capture, a request that the server answers with 404 yields text holding
        // that code; with captureExceptions false, the same request throws HttpRequestException.
        Assert.Contains("404", await Http.GetAsync(Url + "3/movie/1"));
        await Assert.ThrowsAsync<HttpRequestException>(() => Http.GetAsync(Url + "3/movie/1", captureExceptions: false));
    }
}
