/*
 * Builds request paths for the TMDB version 3 API, relative to a base address set elsewhere. Each
 * path asks for language=en-US. Fixed lists are constants, and per-item paths are built from the
 * id, page or query passed in.
 */
using TMDbLib.Objects.Movies;

namespace Movieverse.Models
{
    public static class TmdbUrls
    {
        public const string Trending = "3/trending/movie/week?language=en-US";
        public const string NetflixOriginals = "3/discover/tv?language=en-US&with_networks=213";
        public const string TopRated = "3/movie/top_rated?language=en-US";
        public const string Popular = "3/movie/popular?language=en-US";
        public const string PopularPeople = "3/person/popular?language=en-US";
        public const string Action = "3/discover/movie?language=en-US&with_genres=28";
        public static string Trailers(int movieId) => $"3/movie/{movieId}/videos?language=en-US";
        public static string SeriesTrailers(int movieId) => $"3/tv/{movieId}/videos?language=en-US";
        /// <summary>
        /// A null type falls back to "movie", so GetMovieDetails(550, "tv") gives
        /// "3/tv/550?language=en-US" and GetMovieDetails(550, null) gives
        /// "3/movie/550?language=en-US".
        /// </summary>
        public static string GetMovieDetails(int movieId, string type = "movie") => $"3/{type ?? "movie"}/{movieId}?language=en-US";
        public static string GetSimilarMovies(int movieId, int page) => $"3/movie/{movieId}/similar?page={page}&language=en-US";
        public static string GetSimilarSeries(int movieId, int page) => $"3/tv/{movieId}/similar?page={page}&language=en-US";
        public static string GetPerson(int personId) => $"3/person/{personId}?language=en-US";
        public static string MovieDetail(int movieId) => $"3/movie/{movieId}?language=en-US";
        public static string SeriesDetail(int movieId) => $"3/tv/{movieId}?language=en-US";
        public static string MovieCasts(int movieId) => $"3/movie/{movieId}/credits?language=en-US";
        public static string SeriesCasts(int movieId) => $"3/tv/{movieId}/credits?language=en-US";
        public static string MovieReviews(int movieId, int page) => $"3/movie/{movieId}/reviews?page={page}&language=en-US";
        public static string CastMovies(int personId) => $"3/person/{personId}/credits?language=en-US";
        public static string CastImages(int personId) => $"3/person/{personId}/images?language=en-US";
        /// <summary>
        /// The query is interpolated exactly as given; these two search methods do no URL encoding
        /// of it.
        /// </summary>
        public static string SearchMovies(string query, int page) => $"3/search/movie?query={query}&page={page}&language=en-US";
        public static string SearchPersons(string query, int page) => $"3/search/person?query={query}&page={page}&language=en-US";
        /// <summary>
        /// The original-language filter appears only when lang is not null: NowPlaying("hi", "IN")
        /// gives "3/movie/now_playing?language=en-US&amp;with_original_language=hi&amp;region=IN",
        /// while NowPlaying(null, "IN") drops the filter. A null region still adds an empty
        /// "&amp;region=".
        /// </summary>
        public static string NowPlaying(string lang, string region) => $"3/movie/now_playing?language=en-US{(lang != null ? $"&with_original_language={lang}" : "")}&region={region}";
        /// <summary>
        /// Builds the path the same way as NowPlaying, so the same null rules apply.
        /// </summary>
        public static string Upcoming(string lang, string region) => $"3/movie/upcoming?language=en-US{(lang != null ? $"&with_original_language={lang}" : "")}&region={region}";
    }
}
