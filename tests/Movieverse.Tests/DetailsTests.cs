/*
 * Checks movie, show, season, episode, trailer and genre pages against the local server. Each test
 * goes home through AppDriver, reads an id from the home view model, moves on with host input
 * lines, then compares the view model bound to the new screen with the server's own JSON for the
 * same item, fetched directly with Get. Ids must be read before the navigation line runs, because
 * Vm reads whichever page is on screen at that moment.
 */
using System.Globalization;
using System.Reflection;
using Microsoft.Maui.Controls;
using Movieverse.Pages;
using Movieverse.ViewModels;
using Newtonsoft.Json.Linq;
using static Movieverse.Tests.AppDriver;

namespace Movieverse.Tests;

public class DetailsTests
{
    /// <summary>
    /// Returns the server's record for the first trending movie with every appended part the
    /// assertions read, so one request covers credits, images, videos, both lists and providers.
    /// </summary>
    static JObject OpenTrendingMovie()
    {
        StartHome();
        var id = Vm<MoviesViewModel>().TrendingMovies[0].Id;
        Run("GoToDetails TrendingMovies[0]");
        return Get($"3/movie/{id}?append_to_response=credits,images,videos,recommendations,similar,watch/providers");
    }

    [Fact]
    public void A_movie_page_shows_the_movie_with_its_rating_providers_and_rows()
    {
        var movie = OpenTrendingMovie();
        var vm = Vm<MonkeyDetailsViewModel>();
        Assert.Equal((string)movie["title"], vm.Media.Title);
        // A yyyy-MM-dd release date must show as its first four characters, the year.
        Assert.Equal(((string)movie["release_date"])[..4], vm.ReleaseYear);
        Assert.Equal($"{movie["runtime"]} min", vm.Duration);
        Assert.Equal(string.Join(", ", movie["genres"]!.Select(x => (string)x["name"])), vm.GenreText);
        // The view model must show the display name for the language's ISO code, not the code
        // itself.
        Assert.Equal(new CultureInfo((string)movie["original_language"]).DisplayName, vm.OriginalLanguage);
        // The rating comes from the OMDb route at the server root, which takes the same ?i= query
        // that the OMDb client sends.
        Assert.Equal((string)Get($"?i={movie["imdb_id"]}")["imdbRating"], vm.ImdbRating);
        // Counts the providers for region IN: every array property of the region object adds its
        // provider names, other properties are skipped, and Distinct makes a provider listed under
        // several offer kinds count once.
        var providers = ((JObject)movie["watch/providers"]!["results"]!["IN"]!).Properties()
            .Where(x => x.Value is JArray).SelectMany(x => x.Value.Select(y => (string)y["provider_name"])).Distinct();
        Assert.Equal(providers.Count(), vm.WatchProvidersCount);
        Assert.Equal(["discover", "Cast", "Images", "Videos", "Recommended", "Similar"], vm.MovieListsToDisplay.Select(x => x.Title));
        Assert.Equal(movie["credits"]!["cast"]!.Select(x => (string)x["name"]), vm.Casts.Select(x => x.Name));
        Assert.Equal(movie["images"]!["posters"]!.Count(), vm.Images.Count);
        Assert.Equal(movie["similar"]!["results"]!.Select(x => (string)x["title"]), vm.SimilarMovies.Select(x => x.Name));
        Assert.Equal(movie["recommendations"]!["results"]!.Select(x => (string)x["title"]), vm.Recommended.Select(x => x.Name));
    }

    [Fact]
    public void Outside_links_open_the_title_on_tmdb_imdb_and_where_to_watch()
    {
        var movie = OpenTrendingMovie();
        // Each link is written as a BROWSER line, and matching the trailing newline keeps one id
        // from passing as the prefix of a longer one.
        var output = Run("GoToTmdb", "GoToImdb", "Button_OnClicked");
        Assert.Contains($"BROWSER: https://www.themoviedb.org/movie/{movie["id"]}\n", output);
        Assert.Contains($"BROWSER: https://www.imdb.com/title/{movie["imdb_id"]}\n", output);
        Assert.Contains($"BROWSER: https://www.themoviedb.org/movie/{movie["id"]}/watch?locale=IN\n", output);

        // Popular[0] on home is a show, so this reaches its first season, whose links must use
        // season 1 and the show's id.
        Run("Back", "GoToDetails Popular[0]", "GoToDetails Seasons[0]");
        var seriesId = Vm<SeasonDetailsViewModel>().PageParams.SeriesId;
        output = Run("GoToTmdb", "Button_OnClicked");
        Assert.Contains($"BROWSER: https://www.themoviedb.org/tv/{seriesId}/season/1\n", output);
        Assert.Contains($"BROWSER: https://www.themoviedb.org/tv/{seriesId}/watch?locale=IN\n", output);
    }

    [Fact]
    public void A_video_opens_the_video_page_with_its_youtube_key()
    {
        var movie = OpenTrendingMovie();
        Run("GoToDetails Videos[0]");
        Assert.IsType<VideoPage>(Screen);
        // The video page reuses the image view model, and its ImagePath holds the first video's
        // YouTube key.
        Assert.Equal((string)movie["videos"]!["results"]![0]!["key"], Vm<FullScreenImageViewModel>().ImagePath);
    }

    [Fact]
    public void The_trailers_chip_lists_now_playing_and_upcoming_trailers()
    {
        StartHome();
        Run("GoToDetails DiscoverItems[0]");
        var vm = Vm<TrailersViewModel1>();
        Assert.Equal(["Now playing trailers", "Upcoming trailers"], vm.MovieListsToDisplay.Select(x => x.Title));
        // Both sides are sorted, so the trailers may arrive in any order but must match in count
        // and content.
        Assert.Equal(Trailers("now_playing"), vm.NowPlayingTrailers.Select(x => x.IdString).Order());
        Assert.Equal(Trailers("upcoming"), vm.UpcomingTrailers.Select(x => x.IdString).Order());
        Assert.NotEmpty(vm.NowPlayingTrailers);
    }

    /// <summary>
    /// Expected keys are taken from each region IN movie in the list: its YouTube videos of type
    /// Trailer or Teaser.
    /// </summary>
    static IEnumerable<string> Trailers(string list) => Get($"3/movie/{list}?region=IN")["results"]!
        .SelectMany(x => Get($"3/movie/{x["id"]}/videos")["results"]!)
        .Where(x => (string)x["site"] == "YouTube" && (string)x["type"] is "Trailer" or "Teaser")
        .Select(x => (string)x["key"]).Order();

    [Fact]
    public void A_genre_chip_opens_that_genres_movies_from_home_and_from_a_movie()
    {
        StartHome();
        // Index 1 is the first genre, because index 0 is the Trailers chip.
        var genre = Vm<MoviesViewModel>().DiscoverItems[1];
        Run("GoToDetails DiscoverItems[1]");
        AssertGenrePage(genre.Id, genre.Name);

        Run("Back", "GoToDetails TrendingMovies[0]");
        genre = Vm<MonkeyDetailsViewModel>().GenreItems[0];
        Run("GoToDetails GenreItems[0]");
        AssertGenrePage(genre.Id, genre.Name);
    }

    static void AssertGenrePage(int id, string name)
    {
        // The title label is a private field of the page, so it is read by reflection; for
        // example, genre Action must read "Action Movies".
        var title = (Label)Screen.GetType().GetField("LblTitle", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Screen);
        Assert.Equal($"{name} Movies", title.Text);
        var movies = Names(Get($"3/discover/movie?with_genres={id}&sort_by=popularity.desc"));
        // This check keeps two empty lists from passing the equality below.
        Assert.NotEmpty(movies);
        Assert.Equal(movies, Vm<MoviesByGenreViewModel>().MoviesByGenre.Select(x => x.Name));
    }
}

public class TvTests
{
    [Fact]
    public void A_show_page_shows_the_show_with_its_seasons_cast_and_providers()
    {
        StartHome();
        var id = Vm<MoviesViewModel>().Popular[0].Id;
        Run("GoToDetails Popular[0]");
        var show = Get($"3/tv/{id}?append_to_response=credits,videos,similar,recommendations,watch/providers,images,external_ids");
        var vm = Vm<SeriesDetailsViewModel>();
        Assert.Equal((string)show["name"], vm.Media.Name);
        Assert.Equal(((string)show["first_air_date"])[..4], vm.ReleaseYear);
        Assert.Equal(new CultureInfo((string)show["original_language"]).DisplayName, vm.OriginalLanguage);
        Assert.Equal(["Seasons", "Cast", "Videos", "Recommended", "Similar"], vm.MovieListsToDisplay.Select(x => x.Title));
        Assert.Equal(show["seasons"]!.Select(x => (string)x["name"]), vm.Seasons.Select(x => x.Name));
        Assert.Equal(show["credits"]!["cast"]!.Select(x => (string)x["name"]), vm.Casts.Select(x => x.Name));
        Assert.Equal(show["similar"]!["results"]!.Select(x => (string)x["name"]), vm.SimilarShows.Select(x => x.Name));
        Assert.True(vm.WatchProvidersCount > 0);
    }

    /// <summary>
    /// Opens the first season of the first popular show and returns the server's season 1 record
    /// with its credits and videos.
    /// </summary>
    static JObject OpenFirstSeason()
    {
        StartHome();
        var id = Vm<MoviesViewModel>().Popular[0].Id;
        Run("GoToDetails Popular[0]", "GoToDetails Seasons[0]");
        return Get($"3/tv/{id}/season/1?append_to_response=credits,videos");
    }

    [Fact]
    public void A_season_page_shows_its_year_poster_cast_videos_and_episodes()
    {
        var season = OpenFirstSeason();
        var vm = Vm<SeasonDetailsViewModel>();
        Assert.Equal(((string)season["air_date"])[..4], vm.ReleaseYear);
        // EndsWith is used because the view model holds a full image URL that ends in the poster
        // path.
        Assert.EndsWith((string)season["poster_path"], vm.Image);
        Assert.Equal(["Cast", "Videos", "Episodes"], vm.MovieListsToDisplay.Select(x => x.Title));
        Assert.Equal(season["credits"]!["cast"]!.Select(x => (string)x["name"]), vm.Casts.Select(x => x.Name));
        // Only Trailer and Teaser videos are expected, in server order, and here without the
        // YouTube filter used for the trailers chip.
        Assert.Equal(season["videos"]!["results"]!.Where(x => (string)x["type"] is "Trailer" or "Teaser").Select(x => (string)x["key"]), vm.Videos.Select(x => x.IdString));
        // Episode titles are shown through ExtraInfo, not Name.
        Assert.Equal(season["episodes"]!.Select(x => (string)x["name"]), vm.Episodes.Select(x => x.ExtraInfo));
    }

    [Fact]
    public void An_episode_page_shows_its_air_date_place_and_guest_stars()
    {
        var season = OpenFirstSeason();
        // Episodes[1] is the second episode, which the page must label Episode 2.
        Run("GoToDetails Episodes[1]");
        var episode = season["episodes"]![1]!;
        var episodeVm = Vm<EpisodeDetailsViewModel>();
        // The air date must show in dd-MMM-yyyy form: a two-digit day, a short month name and a
        // four-digit year.
        Assert.Equal(DateTime.Parse((string)episode["air_date"]).ToString("dd-MMM-yyyy"), episodeVm.ReleaseDate);
        Assert.Equal("Season 1 / Episode 2", episodeVm.Parent);
        Assert.Equal(episode["guest_stars"]!.Select(x => (string)x["name"]), episodeVm.Casts.Select(x => x.Name));
    }
}
