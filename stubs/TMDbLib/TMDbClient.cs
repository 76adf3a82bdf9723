// Replacement for TMDbLib: TMDbLib.Client.TMDbClient, real GETs to TMDB's v3 API at TMDB_API_URL, read with Newtonsoft.
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using TMDbLib.Objects.General;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.People;
using TMDbLib.Objects.Search;
using TMDbLib.Objects.TvShows;

namespace TMDbLib.Client;

public class TMDbClient
{
    private readonly HttpClient _http;

    /// <summary>
    /// Unlike TMDbLib, whose constructor takes the host as an argument, the base address comes from
    /// the TMDB_API_URL environment variable and falls back to the public API root when that is
    /// blank.
    /// </summary>
    public TMDbClient(string apiKey)
    {
        ApiKey = apiKey;
        var baseUrl = Environment.GetEnvironmentVariable("TMDB_API_URL");
        if (string.IsNullOrWhiteSpace(baseUrl))
            baseUrl = "https://api.themoviedb.org/";
        _http = new HttpClient { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/") };
    }

    public string ApiKey { get; }

    public string DefaultLanguage { get; set; } = "en-US";

    public Task<Movie> GetMovieAsync(int movieId, MovieMethods extraMethods = MovieMethods.Undefined,
        CancellationToken cancellationToken = default) =>
        GetAsync<Movie>($"3/movie/{movieId}", Append(extraMethods), cancellationToken);

    public Task<ResultContainer<Video>> GetMovieVideosAsync(int movieId, CancellationToken cancellationToken = default) =>
        GetAsync<ResultContainer<Video>>($"3/movie/{movieId}/videos", null, cancellationToken);

    public async Task<List<Genre>> GetMovieGenresAsync(CancellationToken cancellationToken = default) =>
        (await GetAsync<GenreList>("3/genre/movie/list", null, cancellationToken))?.Genres;

    public Task<TvShow> GetTvShowAsync(int id, TvShowMethods extraMethods = TvShowMethods.Undefined,
        CancellationToken cancellationToken = default) =>
        GetAsync<TvShow>($"3/tv/{id}", Append(extraMethods), cancellationToken);

    public Task<TvSeason> GetTvSeasonAsync(int tvShowId, int seasonNumber,
        TvSeasonMethods extraMethods = TvSeasonMethods.Undefined, CancellationToken cancellationToken = default) =>
        GetAsync<TvSeason>($"3/tv/{tvShowId}/season/{seasonNumber}", Append(extraMethods), cancellationToken);

    public Task<Person> GetPersonAsync(int personId, PersonMethods extraMethods = PersonMethods.Undefined,
        CancellationToken cancellationToken = default) =>
        GetAsync<Person>($"3/person/{personId}", Append(extraMethods), cancellationToken);

    public Task<ProfileImages> GetPersonImagesAsync(int personId, CancellationToken cancellationToken = default) =>
        GetAsync<ProfileImages>($"3/person/{personId}/images", null, cancellationToken);

    public Task<SearchContainer<SearchBase>> SearchMultiAsync(string query, int page = 0, bool includeAdult = false,
        CancellationToken cancellationToken = default) =>
        GetAsync<SearchContainer<SearchBase>>("3/search/multi",
            $"query={Uri.EscapeDataString(query ?? "")}&page={Math.Max(page, 1)}&include_adult={(includeAdult ? "true" : "false")}",
            cancellationToken);

    // PascalCase flag names → TMDB's block names: MovieCredits → movie_credits, WatchProviders → watch/providers.
    private static string Append<T>(T methods) where T : struct, Enum
    {
        var names = Enum.GetValues<T>()
            .Where(m => Convert.ToInt64(m) != 0 && methods.HasFlag(m))
            .Select(m => m.ToString() == "WatchProviders"
                ? "watch/providers"
                : Regex.Replace(m.ToString(), "(?<=[a-z])([A-Z])", "_$1").ToLowerInvariant())
            .ToList();
        return names.Count == 0 ? null : "append_to_response=" + string.Join(",", names);
    }

    // A 404 gives null, as TMDbLib does; any other failure throws.
    private async Task<T> GetAsync<T>(string path, string query, CancellationToken cancellationToken) where T : class
    {
        var url = $"{path}?api_key={Uri.EscapeDataString(ApiKey ?? "")}&language={DefaultLanguage}";
        if (!string.IsNullOrEmpty(query))
            url += "&" + query;

        using var response = await _http.GetAsync(url, cancellationToken);
        if (response.StatusCode == HttpStatusCode.NotFound)
            return null;
        // Failures other than 404 raise HttpRequestException here rather than TMDbLib's own
        // exception types, so a 401 and a 429 cannot be told apart by type.
        response.EnsureSuccessStatusCode();

        var json = await response.Content.ReadAsStringAsync(cancellationToken);
        return JsonConvert.DeserializeObject<T>(json);
    }
}
