/*
 * Shows one page of movies for the genre passed in through navigation, replacing the list contents
 * on each load.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(Genre), nameof(Genre))]
public partial class MoviesByGenreViewModel : BaseViewModel
{
    readonly Task _initTask;
    private IConnectivity _connectivity;
    private IGeolocation _geolocation;
    /// <summary>
    /// Page number passed to GetMoviesByGenreAsync; it starts at 1 and this class does not change
    /// it.
    /// </summary>
    private int _moviesByGenrePage = 1;
    private StorageService _storageService;

    [ObservableProperty]
    Movieverse.Models.Genre _genre;

    [ObservableProperty]
    bool _isRefreshing;

    [ObservableProperty]
    string _releaseYear;

    public ObservableCollection<WatchableVisualMedia> MoviesByGenre { get; } = new();

    public ObservableCollection<Movieverse.Models.Genre> Genres { get; } = new();

    public MoviesByGenreViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
        : base(tmdbService, connectivity, oClient, storageService)
    {
        _connectivity = connectivity;
    }

    protected override async Task LoadData()
    {
        // Clearing first keeps a reload from appending copies of the previous results.
        MoviesByGenre.Clear();
        // Genre must be set by navigation before loading, since its id is read here.
        foreach (var movie in await tmdbService.GetMoviesByGenreAsync(Genre.id, _moviesByGenrePage))
            MoviesByGenre.Add(movie);
    }
}
