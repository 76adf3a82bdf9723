// Replacement for TMDbLib: TMDbLib.Objects.Movies, .TvShows and .People, the detail objects Movieverse reads.
using Newtonsoft.Json;
using TMDbLib.Objects.General;
using TMDbLib.Objects.Search;

namespace TMDbLib.Objects.Movies
{
    /// <summary>Blocks appended to a movie request; their order is the order of append_to_response.</summary>
    [Flags]
    public enum MovieMethods
    {
        Undefined = 0,
        Credits = 1,
        Images = 2,
        Videos = 4,
        Recommendations = 8,
        Similar = 16,
        WatchProviders = 32
    }

    public class Movie
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("imdb_id")] public string ImdbId { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("original_language")] public string OriginalLanguage { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("tagline")] public string Tagline { get; set; }
        [JsonProperty("release_date")] public DateTime? ReleaseDate { get; set; }
        [JsonProperty("runtime")] public int? Runtime { get; set; }
        [JsonProperty("budget")] public long Budget { get; set; }
        [JsonProperty("genres")] public List<Genre> Genres { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("backdrop_path")] public string BackdropPath { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
        [JsonProperty("credits")] public Credits Credits { get; set; }
        [JsonProperty("images")] public Images Images { get; set; }
        [JsonProperty("videos")] public ResultContainer<Video> Videos { get; set; }
        [JsonProperty("recommendations")] public SearchContainer<SearchMovie> Recommendations { get; set; }
        [JsonProperty("similar")] public SearchContainer<SearchMovie> Similar { get; set; }
        [JsonProperty("watch/providers")] public SingleResultContainer<Dictionary<string, WatchProviders>> WatchProviders { get; set; }
    }

    public class Credits
    {
        /// <summary>
        /// Only the cast is mapped; TMDbLib's Credits also holds Crew, which is skipped when the
        /// JSON is read.
        /// </summary>
        [JsonProperty("cast")] public List<Cast> Cast { get; set; }
    }

    public class Cast
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("character")] public string Character { get; set; }
        [JsonProperty("profile_path")] public string ProfilePath { get; set; }
    }
}

namespace TMDbLib.Objects.TvShows
{
    /// <summary>Blocks appended to a TV show request; their order is the order of append_to_response.</summary>
    [Flags]
    public enum TvShowMethods
    {
        Undefined = 0,
        Credits = 1,
        Videos = 2,
        Similar = 4,
        Recommendations = 8,
        WatchProviders = 16,
        Images = 32,
        ExternalIds = 64
    }

    [Flags]
    public enum TvSeasonMethods
    {
        Undefined = 0,
        Credits = 1,
        Videos = 2
    }

    public class TvShow
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("original_language")] public string OriginalLanguage { get; set; }
        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("tagline")] public string Tagline { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("first_air_date")] public DateTime? FirstAirDate { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("backdrop_path")] public string BackdropPath { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
        [JsonProperty("seasons")] public List<SearchTvSeason> Seasons { get; set; }
        [JsonProperty("credits")] public Credits Credits { get; set; }
        [JsonProperty("videos")] public ResultContainer<Video> Videos { get; set; }
        [JsonProperty("similar")] public SearchContainer<SearchTv> Similar { get; set; }
        [JsonProperty("recommendations")] public SearchContainer<SearchTv> Recommendations { get; set; }
        [JsonProperty("watch/providers")] public SingleResultContainer<Dictionary<string, WatchProviders>> WatchProviders { get; set; }
        [JsonProperty("external_ids")] public ExternalIdsTvShow ExternalIds { get; set; }
    }

    public class TvSeason
    {
        [JsonProperty("id")] public int? Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("air_date")] public DateTime? AirDate { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("season_number")] public int SeasonNumber { get; set; }
        [JsonProperty("episodes")] public List<TvSeasonEpisode> Episodes { get; set; }
        [JsonProperty("credits")] public Credits Credits { get; set; }
        [JsonProperty("videos")] public ResultContainer<Video> Videos { get; set; }
    }

    public class Credits
    {
        [JsonProperty("cast")] public List<Cast> Cast { get; set; }
    }

    public class Cast
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("character")] public string Character { get; set; }
        [JsonProperty("profile_path")] public string ProfilePath { get; set; }
    }

    public class ExternalIdsTvShow
    {
        /// <summary>
        /// Only the IMDb id is mapped; TMDbLib's ExternalIdsTvShow also has other ids, which are
        /// skipped when the JSON is read.
        /// </summary>
        [JsonProperty("imdb_id")] public string ImdbId { get; set; }
    }
}

namespace TMDbLib.Objects.People
{
    /// <summary>Blocks appended to a person request; their order is the order of append_to_response.</summary>
    [Flags]
    public enum PersonMethods
    {
        Undefined = 0,
        MovieCredits = 1,
        TvCredits = 2,
        Images = 4
    }

    public class Person
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("biography")] public string Biography { get; set; }
        [JsonProperty("birthday")] public DateTime? Birthday { get; set; }
        [JsonProperty("place_of_birth")] public string PlaceOfBirth { get; set; }
        [JsonProperty("profile_path")] public string ProfilePath { get; set; }
        [JsonProperty("movie_credits")] public MovieCredits MovieCredits { get; set; }
        [JsonProperty("tv_credits")] public TvCredits TvCredits { get; set; }
        [JsonProperty("images")] public ProfileImages Images { get; set; }
    }

    public class MovieCredits
    {
        [JsonProperty("cast")] public List<MovieRole> Cast { get; set; }
    }

    public class TvCredits
    {
        [JsonProperty("cast")] public List<TvRole> Cast { get; set; }
    }

    public class MovieRole
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("character")] public string Character { get; set; }
    }

    public class TvRole
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("character")] public string Character { get; set; }
    }

    public class ProfileImages
    {
        [JsonProperty("profiles")] public List<ImageData> Profiles { get; set; }
    }
}
