using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(Genre), nameof(Genre))]
public partial class MoviesByGenreViewModel : BaseViewModel
{
    readonly Task _initTask;
    private IConnectivity _connectivity;
    private IGeolocation _geolocation;
    private int _moviesByGenrePage = 1;
    private StorageService _storageService;

    [ObservableProperty]
    Movieverse.Models.Genre _genre;

    [ObservableProperty]
    bool _isRefreshing;

    [ObservableProperty]
    string _releaseYear;

    public ObservableCollection<Media> MoviesByGenre { get; } = new();

    public ObservableCollection<Movieverse.Models.Genre> Genres { get; } = new();

    public MoviesByGenreViewModel(IConnectivity connectivity)
    {
        _connectivity = connectivity;
    }
}
