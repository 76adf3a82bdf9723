/*
 * Fetches movie, TV, people and trailer data from TMDB and turns it into the app's media items.
 * Requests take two paths. TMDbLib's client serves details, search and genres. A local HttpClient,
 * whose handler appends the API key, serves list URLs read as JSON, and GetMoviesByUrl is handed
 * that client for the movie rows. Details, cast images, trailers and IMDb ratings are kept in
 * CacheRepo under keys that begin with the server origin, so answers from different servers get
 * different keys.
 */
using Movieverse.Caching;
using Movieverse.Models;
using Newtonsoft.Json;
using TMDbLib.Client;
using TMDbLib.Objects.General;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.People;
using TMDbLib.Objects.Search;
using TMDbLib.Objects.TvShows;

namespace Movieverse.Services;

public class TmdbService
{
    /// <summary>
    /// Both TMDbLib's client and ApiKeyHandler use this key, so both request paths send the same
    /// one.
    /// </summary>
    private const string TmdbApiKey = "YOUR_TMDB_API_KEY";

    private readonly HttpClient _http;
    private readonly TMDbClient _client = new(TmdbApiKey);
    private readonly OClient _oClient;

    // Cached answers also depend on the servers asked.
    private readonly string _origin;

    public TmdbService(OClient oClient)
    {
        _oClient = oClient;
        // TMDB_API_URL can point requests at another server; a blank or unset value falls back to
        // the public API.
        var baseUrl = Environment.GetEnvironmentVariable("TMDB_API_URL");
        if (string.IsNullOrWhiteSpace(baseUrl))
            baseUrl = "https://api.themoviedb.org/";
        // The base is trimmed and given exactly one trailing slash. Without it, a relative URL
        // such as "3/discover/movie" would replace the base's last path segment instead of being
        // appended to it.
        _http = new HttpClient(new ApiKeyHandler()) { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/") };
        _origin = $"{_http.BaseAddress}|{Environment.GetEnvironmentVariable("OMDB_API_URL")}";
    }

    // Movie rows: GetMoviesByUrl adds page and with_original_language (Globals.Lang).
    public Task<List<WatchableVisualMedia>> GetTrendingAsync(int page = 1) =>
        GetMoviesAsync(TmdbUrls.Trending, page);

    public Task<List<WatchableVisualMedia>> GetNowPlayingMoviesAsync(int page = 1) =>
        GetMoviesAsync(Models.TmdbUrls.NowPlaying(null, Globals.Reg), page);

    public Task<List<WatchableVisualMedia>> GetUpcomingMoviesAsync(int page = 1) =>
        GetMoviesAsync(Models.TmdbUrls.Upcoming(null, Globals.Reg), page);

    public Task<List<WatchableVisualMedia>> GetPopularMoviesAsync(int page = 1) =>
        GetMoviesAsync(Models.TmdbUrls.Popular, page);

    public Task<List<WatchableVisualMedia>> GetTopRatedMoviesAsync(int page = 1) =>
        GetMoviesAsync(Models.TmdbUrls.TopRated, page);

    public Task<List<WatchableVisualMedia>> GetMoviesByGenreAsync(int genreId, int page = 1) =>
        GetMoviesAsync($"3/discover/movie?language=en-US&with_genres={genreId}&sort_by=popularity.desc", page);

    public async Task<List<WatchableVisualMedia>> GetPopularPeopleAsync(int page = 1)
    {
        // The page number is joined with "&page=", so PopularPeople is expected to contain its "?"
        // already.
        var people = await GetAsync<SearchContainer<SearchPerson>>($"{Models.TmdbUrls.PopularPeople}&page={page}");
        return people.ToMediaList();
    }

    // TV rows, filtered by the app's language as the movie rows are.
    public Task<List<WatchableVisualMedia>> GetTvShowsOnTheAirAsync(int page = 1) =>
        GetTvShowsAsync(TmdbUrls.OnTheAirTVShows, page);

    public Task<List<WatchableVisualMedia>> GetTvShowsAiringTodayAsync(int page = 1) =>
        GetTvShowsAsync(TmdbUrls.AiringTodayTVShows, page);

    public Task<List<WatchableVisualMedia>> GetNetflixOriginalsAsync(int page = 1) =>
        GetTvShowsAsync(TmdbUrls.NetflixOriginals, page);

    public Task<List<WatchableVisualMedia>> GetAmazonOriginalsAsync(int page = 1) =>
        GetTvShowsAsync(TmdbUrls.AmazonPrimeOriginals, page);

    public Task<List<WatchableVisualMedia>> GetTvShowsPopularAsync(int page = 1) =>
        GetTvShowsAsync(TmdbUrls.PopularTVShows, page);

    public Task<List<WatchableVisualMedia>> GetTvShowsTopRatedAsync(int page = 1) =>
        GetTvShowsAsync(TmdbUrls.TopRatedTVShows, page);

    public async Task<List<WatchableVisualMedia>> GetMovieGenresAsync()
    {
        // A null answer gives an empty list. Each genre becomes a media item of type Genre holding
        // its TMDB id and name.
        var genres = await _client.GetMovieGenresAsync() ?? [];
        return genres.Select(x => new WatchableVisualMedia { Id = x.Id, Name = x.Name, MediaType = MediaType.Genre })
            .ToList();
    }

    /// <summary>
    /// Years cover whole calendar years: 1990 to 1999 asks from 1990-01-01 to 1999-12-31. Only the
    /// first page is fetched.
    /// </summary>
    public async Task<List<WatchableVisualMedia>> DiscoverMoviesAsync(int genre, int startYear, int endYear, string language)
    {
        var movies = await GetAsync<SearchContainer<SearchMovie>>(
            $"3/discover/movie?language=en-US&with_genres={genre}&primary_release_date.gte={startYear}-01-01" +
            $"&primary_release_date.lte={endYear}-12-31&with_original_language={language}&sort_by=popularity.desc&page=1");
        return movies.ToMediaList(true);
    }

    /// <summary>
    /// Takes the years before the genre, unlike DiscoverMoviesAsync, so arguments must come in this
    /// order.
    /// </summary>
    public async Task<List<WatchableVisualMedia>> DiscoverTvShowsAsync(int startYear, int endYear, int genre, string language)
    {
        var shows = await GetAsync<SearchContainer<SearchTv>>(
            $"3/discover/tv?language=en-US&with_genres={genre}&first_air_date.gte={startYear}-01-01" +
            $"&first_air_date.lte={endYear}-12-31&with_original_language={language}&sort_by=popularity.desc&page=1");
        return shows.ToMediaList(true);
    }

    // Trailers: the movie list, then each movie's YouTube trailers and teasers.
    public async Task<List<WatchableVisualMedia>> GetNowPlayingTrailersAsync(int page = 1) =>
        await GetTrailersAsync(await _client.GetMoviesByUrl(_http, Models.TmdbUrls.NowPlaying(null, Globals.Reg), page));

    public async Task<List<WatchableVisualMedia>> GetUpcomingTrailersAsync(int page = 1) =>
        await GetTrailersAsync(await _client.GetMoviesByUrl(_http, Models.TmdbUrls.Upcoming(null, Globals.Reg), page));

    /// <summary>
    /// A null search answer becomes an empty container, so callers can read Results without a null
    /// check.
    /// </summary>
    public async Task<SearchContainer<SearchBase>> SearchMovies(string query, int page) =>
        await _client.SearchMultiAsync(query, page) ?? new SearchContainer<SearchBase> { Results = [] };

    /// <summary>
    /// The key includes Globals.ImageQuality as well as the person, so a change of quality doesn't
    /// reuse items cached under the old one. Missing profiles give an empty list.
    /// </summary>
    public async Task<IEnumerable<WatchableVisualMedia>> GetCastImages(int personId) =>
        await CacheRepo.CastImages.GetOrAddAsync(Key(personId, Globals.ImageQuality), async () =>
            ((await _client.GetPersonImagesAsync(personId))?.Profiles ?? []).ToMediaList().ToList());

    /// <summary>
    /// One request has TMDbLib append credits, images, videos, recommendations, similar titles and
    /// watch providers, and the whole movie is cached by id.
    /// </summary>
    public Task<Movie> GetMovieAsync(int id) =>
        CacheRepo.MovieSummary.GetOrAddAsync(Key(id), () => _client.GetMovieAsync(id,
            MovieMethods.Credits | MovieMethods.Images | MovieMethods.Videos | MovieMethods.Recommendations |
            MovieMethods.Similar | MovieMethods.WatchProviders));

    /// <summary>
    /// Includes ExternalIds, which SeriesDetailsViewModel reads for its IMDb link.
    /// </summary>
    public Task<TvShow> GetTvShowAsync(int id) =>
        CacheRepo.TvShowSummary.GetOrAddAsync(Key(id), () => _client.GetTvShowAsync(id,
            TvShowMethods.Credits | TvShowMethods.Videos | TvShowMethods.Similar | TvShowMethods.Recommendations |
            TvShowMethods.WatchProviders | TvShowMethods.Images | TvShowMethods.ExternalIds));

    /// <summary>
    /// Keyed by series and season: series 1399, season 2 gives the key "origin|1399|2".
    /// </summary>
    public Task<TvSeason> GetTvSeasonAsync(int tvId, int seasonNumber) =>
        CacheRepo.TvSeasonSummary.GetOrAddAsync(Key(tvId, seasonNumber), () =>
            _client.GetTvSeasonAsync(tvId, seasonNumber, TvSeasonMethods.Credits | TvSeasonMethods.Videos));

    public Task<Person> GetPersonAsync(int id) =>
        CacheRepo.PersonDetails.GetOrAddAsync(Key(id), () =>
            _client.GetPersonAsync(id, PersonMethods.MovieCredits | PersonMethods.TvCredits | PersonMethods.Images));

    public async Task<string> GetImdbRating(string imdbId)
    {
        // A blank id returns an empty string without a lookup.
        if (string.IsNullOrWhiteSpace(imdbId))
            return "";

        // The OMDb call is synchronous, so it runs on the thread pool. A missing item or rating
        // gives an empty string.
        return await CacheRepo.MediaImdbRating.GetOrAddAsync(Key(imdbId),
            () => Task.Run(() => _oClient.GetItem(imdbId)?.ImdbRating)) ?? "";
    }

    private async Task<List<WatchableVisualMedia>> GetMoviesAsync(string url, int page)
    {
        var movies = await _client.GetMoviesByUrl(_http, url, page);
        return movies.ToMediaList();
    }

    private async Task<List<WatchableVisualMedia>> GetTvShowsAsync(string url, int page)
    {
        // The url must already hold a query string. Page and Globals.Lang, as the original
        // language, are appended to it.
        var shows = await GetAsync<SearchContainer<SearchTv>>($"{url}&page={page}&with_original_language={Globals.Lang}");
        return shows.ToMediaList();
    }

    private async Task<List<WatchableVisualMedia>> GetTrailersAsync(SearchContainer<SearchMovie> movies)
    {
        // Fetches the videos of every movie in parallel, each cached by movie id, and keeps only
        // trailers and teasers (Transformer's default). WhenAll keeps the input order, so the
        // flattened list follows the movie order.
        var trailers = await Task.WhenAll(movies.Results.Select(movie =>
            CacheRepo.MovieVideos.GetOrAddAsync(Key(movie.Id), async () =>
                Transformer.Instance.ToMediaList((await _client.GetMovieVideosAsync(movie.Id))?.Results))));
        return trailers.SelectMany(x => x).ToList();
    }

    /// <summary>
    /// GetStringAsync throws on a non-success status; otherwise Newtonsoft reads the body into T.
    /// </summary>
    private async Task<T> GetAsync<T>(string url) =>
        JsonConvert.DeserializeObject<T>(await _http.GetStringAsync(url));

    /// <summary>
    /// Joins the origin and the parts with "|": Key(42) gives "origin|42".
    /// </summary>
    private string Key(params object[] parts) => $"{_origin}|{string.Join("|", parts)}";

    // TMDB v3 takes the key as an api_key query parameter.
    private sealed class ApiKeyHandler() : DelegatingHandler(new HttpClientHandler())
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            var uri = request.RequestUri.AbsoluteUri;
            // Appends the key to every request on this client, joining with "&" when the URL
            // already has a "?" and starting the query otherwise; "3/trending?page=1" becomes
            // "3/trending?page=1&api_key=…".
            request.RequestUri = new Uri($"{uri}{(uri.Contains('?') ? '&' : '?')}api_key={TmdbApiKey}");
            return base.SendAsync(request, cancellationToken);
        }
    }
}
