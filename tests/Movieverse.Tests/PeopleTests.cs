/*
 * Checks the person page, favourites that survive a restart and the full-screen image viewer
 * against the server's person record.
 */
using Movieverse.Pages;
using Movieverse.ViewModels;
using static Movieverse.Tests.AppDriver;

namespace Movieverse.Tests;

public class PeopleTests
{
    /// <summary>
    /// The id is read before navigating, while home is still on screen.
    /// </summary>
    static int OpenPopularPerson()
    {
        StartHome();
        var id = Vm<MoviesViewModel>().PopularPersons[0].Id;
        Run("GoToDetails PopularPersons[0]");
        return id;
    }

    [Fact]
    public void A_person_page_shows_the_person_and_favourites_keep_them()
    {
        var id = OpenPopularPerson();
        var person = Get($"3/person/{id}?append_to_response=movie_credits,tv_credits,images");
        var vm = Vm<CastDetailsViewModel>();
        Assert.Equal((string)person["name"], vm.Person.Name);
        Assert.Equal((string)person["place_of_birth"], vm.Person.PlaceOfBirth);
        Assert.Equal(DateTime.Parse((string)person["birthday"]).ToString("dd-MMM-yyyy"), vm.BirthDay);
        Assert.Equal(["Movies", "TV Shows", "Images"], vm.MovieListsToDisplay.Select(x => x.Title));
        Assert.Equal(person["movie_credits"]!["cast"]!.Select(x => (string)x["title"]), vm.Movies.Select(x => x.Name));
        Assert.Equal(person["tv_credits"]!["cast"]!.Select(x => (string)x["name"]), vm.TvShows.Select(x => x.Name));
        Assert.Equal(person["images"]!["profiles"]!.Count(), vm.Images.Count);

        Run("AddToFavorite");
        Assert.Equal("favorite_filled", vm.FavoriteIconSource);
        // A restart on the same data folder must still list the favourite.
        Start(fresh: false);
        Run("tab FavoritePeoplePage");
        Assert.Equal([(string)person["name"]], Vm<FavoritePeopleViewModel>().FavoritePeople.Select(x => x.Name));
    }

    [Fact]
    public void Adding_a_favourite_twice_removes_it()
    {
        OpenPopularPerson();
        // The second tap removes the favourite, so the icon turns back to plain and the favourites
        // tab is empty.
        Run("AddToFavorite", "AddToFavorite");
        Assert.Equal("favorite", Vm<CastDetailsViewModel>().FavoriteIconSource);
        Run("Back", "tab FavoritePeoplePage");
        Assert.Empty(Vm<FavoritePeopleViewModel>().FavoritePeople);
    }

    [Fact]
    public void Images_open_full_screen_at_the_tapped_one()
    {
        var id = OpenPopularPerson();
        // Without an index, the viewer opens at the first image.
        Run("ShowImage");
        Assert.IsType<FullScreenImagesPage>(Screen);
        Assert.Equal(Get($"3/person/{id}/images")["profiles"]!.Count(), Vm<FullScreenImagesViewModel>().CastImages.Count);
        Assert.Equal(0, Vm<FullScreenImagesViewModel>().Index);

        // Two backs leave the viewer and the person page, and ShowImage Images[1] then opens a
        // movie's posters at index 1.
        Run("back", "back", "GoToDetails TrendingMovies[0]", "ShowImage Images[1]");
        var movie = Vm<FullScreenImagesViewModel>();
        // Media.Item1 gives the movie whose posters are counted.
        Assert.Equal(Get($"3/movie/{movie.Media.Item1.Id}?append_to_response=images")["images"]!["posters"]!.Count(), movie.CastImages.Count);
        Assert.Equal(1, movie.Index);
    }
}
