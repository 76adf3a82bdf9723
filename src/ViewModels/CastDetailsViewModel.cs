/*
 * Shows a person's page: photo, birthday, favorite state and three rows of movie credits, TV
 * credits and profile images, all built from the Person received through navigation under the
 * query key Person. LoadData sets the bindable fields and queues each row in mediaLists with its
 * target collection and page name. pageToDataMapping maps the same page names to the same
 * collections, and ResetLists clears them along with the base lists. The favorite command writes
 * through StorageService.
 */
using TMDbLib.Objects.People;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(Person), nameof(Person))]
public partial class CastDetailsViewModel : BaseViewModel
{
    [ObservableProperty]
    Person _person;

    [ObservableProperty]
    string _image;

    [ObservableProperty]
    string _birthDay;

    [ObservableProperty]
    string _favoriteIconSource;

    public ObservableRangeCollection<WatchableVisualMedia> Movies { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> TvShows { get; } = [];
    public ObservableRangeCollection<WatchableVisualMedia> Images { get; } = [];

    public CastDetailsViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        // Keys equal the Page values given to the rows in LoadData.
        pageToDataMapping = new()
        {
            { "MoviesPage", Movies },
            { "SeriesPage", TvShows },
            { "ImagesPage", Images }
        };
    }

    protected override void ResetLists()
    {
        base.ResetLists();
        Movies.Clear();
        TvShows.Clear();
        Images.Clear();
    }

    protected override Task LoadData()
    {
        Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Profile), Person.ProfilePath);
        // Day, abbreviated month and four-digit year; a person without a birthday gets an empty
        // string.
        BirthDay = Person.Birthday.HasValue ? Person.Birthday.Value.ToString("dd-MMM-yyyy") : "";
        FavoriteIconSource = _storageService.IsFavorite(Person.Id) ? "favorite_filled" : "favorite";

        var images = Person.Images.Profiles.ToMediaList().ToList();
        // Image items carry the person's id, as does the fallback item that ShowImage builds
        // below.
        images.ForEach(x => x.Id = Person.Id);

        // Movie credits take their name from Title; ExtraInfo holds the character played.
        mediaLists.Add(new()
        {
            Title = "Movies",
            Container = Movies,
            Page = "MoviesPage",
            Items = Person.MovieCredits.Cast.Select(x => new WatchableVisualMedia
            {
                Id = x.Id,
                MediaType = MediaType.Movie,
                Name = x.Title,
                Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), x.PosterPath),
                ExtraInfo = x.Character
            }).ToList()
        });
        // TV credits use Name for both the name and the series name.
        mediaLists.Add(new()
        {
            Title = "TV Shows",
            Container = TvShows,
            Page = "SeriesPage",
            Items = Person.TvCredits.Cast.Select(x => new WatchableVisualMedia
            {
                Id = x.Id,
                MediaType = MediaType.Tv,
                Name = x.Name,
                SeriesName = x.Name,
                Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), x.PosterPath),
                ExtraInfo = x.Character
            }).ToList()
        });
        mediaLists.Add(new() { Title = "Images", Container = Images, Page = "ImagesPage", Items = images });
        return Task.CompletedTask;
    }

    [RelayCommand]
    void AddToFavorite()
    {
        var person = new WatchableVisualMedia { Id = Person.Id, Name = Person.Name, Image = Image, MediaType = MediaType.People };
        // Only the person id decides whether the entry is a favorite.
        if (_storageService.IsFavorite(Person.Id))
            _storageService.RemoveFromFavorites(person);
        else
            _storageService.AddToFavorites(person);

        // The icon is read back from storage rather than flipped, so it matches what was stored.
        FavoriteIconSource = _storageService.IsFavorite(Person.Id) ? "favorite_filled" : "favorite";
        // The same reload flag that DetailViewModel sets after watchlist and history changes.
        Globals.WatchlistReloadRequired = true;
    }

    /// <summary>
    /// Without a media item, shows the person's own profile photo.
    /// </summary>
    protected override Task ShowImage(WatchableVisualMedia media) =>
        base.ShowImage(media ?? new WatchableVisualMedia { Id = Person.Id, Image = Image, MediaType = MediaType.People });
}
