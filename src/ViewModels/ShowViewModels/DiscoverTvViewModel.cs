/*
 * Holds TV discovery filters and a bindable result list; the search command re-runs
 * initialization, and LoadData swaps the list contents for the TV discovery results.
 */
using Mopups.Services;

namespace Movieverse.ViewModels;

public partial class DiscoverTvViewModel(
	TmdbService tmdbService,
	IConnectivity connectivity,
	OClient oClient,
	StorageService storageService) : BaseViewModel(tmdbService, connectivity, oClient, storageService)
{
	readonly StorageService _storageService = storageService;

	public string Language { get; set; } =
		Globals.Language == "All" ? "en" :
		Globals.LanguageMap[Globals.Language];

	public ObservableRangeCollection<WatchableVisualMedia> movies { get; } = [];

	public int StartYear { get; set; } = 2024;
	public int EndYear { get; set; } = 2024;
	public int Genre { get; set; } = 35;


	[ObservableProperty]
	bool _isRefreshing;

	protected override async Task LoadData()
	{

		movies.Clear();

		// Unlike the movie call, this one takes the years first and the genre third, so argument
		// order matters here.
		movies.AddRange(await tmdbService.DiscoverTvShowsAsync(StartYear, EndYear, Genre, Language));
	}

	[RelayCommand]
	public async Task PerformSearch() =>
		await InitAsync();
}
