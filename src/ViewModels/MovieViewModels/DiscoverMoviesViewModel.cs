/*
 * Keeps genre, year range and language filters plus a bindable movie list; the search command
 * re-runs initialization, and LoadData refills the list from the movie discovery call.
 */
using System.Runtime;

namespace Movieverse.ViewModels;
public partial class DiscoverMoviesViewModel(
	TmdbService tmdbService,
	IConnectivity connectivity,
	OClient oClient,
	StorageService storageService) : BaseViewModel(tmdbService, connectivity, oClient, storageService)
{
	readonly StorageService _storageService = storageService;

	/// <summary>
	/// Set once at construction; "All" falls back to "en".
	/// </summary>
	public string Language { get; set; } =
		Globals.Language == "All" ? "en" :
		Globals.LanguageMap[Globals.Language];

	[ObservableProperty]
	bool _isRefreshing;
	public ObservableRangeCollection<WatchableVisualMedia> movies { get; } = [];

	public int StartYear { get; set; } = 2024;
	public int EndYear { get; set; } = 2024;
	public int Genre { get; set; } = 35;

	protected override async Task LoadData()
	{

		// Cleared before the await, so new results replace the old ones rather than being
		// appended.
		movies.Clear();

		movies.AddRange(
			await tmdbService.DiscoverMoviesAsync(
				Genre, StartYear, EndYear, Language));
	}

	[RelayCommand]
	public async Task PerformSearch() =>
		await InitAsync();
}
