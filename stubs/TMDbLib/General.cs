// Replacement for TMDbLib: TMDbLib.Objects.General and .Search, the list and search objects Movieverse reads.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMDbLib.Objects.Search;

namespace TMDbLib.Objects.General
{
    /// <summary>
    /// Only results is mapped; the page, total_pages and total_results fields of the response are
    /// dropped here, unlike TMDbLib's SearchContainer, which also carries Page, TotalPages and
    /// TotalResults.
    /// </summary>
    public class SearchContainer<T>
    {
        [JsonProperty("results")] public List<T> Results { get; set; }
    }

    public class ResultContainer<T>
    {
        [JsonProperty("results")] public List<T> Results { get; set; }
    }

    public class SingleResultContainer<T>
    {
        [JsonProperty("results")] public T Results { get; set; }
    }

    public class Genre
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }

    public class ImageData
    {
        [JsonProperty("file_path")] public string FilePath { get; set; }
    }

    public class Images
    {
        [JsonProperty("posters")] public List<ImageData> Posters { get; set; }
    }

    public class Video
    {
        /// <summary>
        /// Only key, name, site and type are read; TMDbLib's Video also has Id, Size and the
        /// language and country codes.
        /// </summary>
        [JsonProperty("key")] public string Key { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("site")] public string Site { get; set; }
        [JsonProperty("type")] public string Type { get; set; }
    }

    public class WatchProviders
    {
        [JsonProperty("flatrate")] public List<WatchProviderItem> FlatRate { get; set; }
        [JsonProperty("rent")] public List<WatchProviderItem> Rent { get; set; }
        [JsonProperty("buy")] public List<WatchProviderItem> Buy { get; set; }
        [JsonProperty("free")] public List<WatchProviderItem> Free { get; set; }
        [JsonProperty("ads")] public List<WatchProviderItem> Ads { get; set; }
    }

    public class WatchProviderItem
    {
        [JsonProperty("logo_path")] public string LogoPath { get; set; }
        [JsonProperty("provider_name")] public string ProviderName { get; set; }
    }

    internal class GenreList
    {
        [JsonProperty("genres")] public List<Genre> Genres { get; set; }
    }

    /// <summary>Picks SearchMovie, SearchTv or SearchPerson by "media_type" when the declared type is SearchBase.</summary>
    public class SearchBaseConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => typeof(SearchBase).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var item = JObject.Load(reader);
            var type = !objectType.IsAbstract ? objectType : (string)item["media_type"] switch
            {
                "movie" => typeof(SearchMovie),
                "tv" => typeof(SearchTv),
                "person" => typeof(SearchPerson),
                var other => throw new JsonSerializationException($"Unknown media_type '{other}'.")
            };
            var result = Activator.CreateInstance(type);
            using var itemReader = item.CreateReader();
            serializer.Populate(itemReader, result);
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}

namespace TMDbLib.Objects.Search
{
    [JsonConverter(typeof(TMDbLib.Objects.General.SearchBaseConverter))]
    public abstract class SearchBase
    {
        /// <summary>
        /// SearchBase holds only Id here, while TMDbLib's also carries MediaType and Popularity, so
        /// callers can tell movie, tv and person apart only by the concrete type.
        /// </summary>
        [JsonProperty("id")] public int Id { get; set; }
    }

    public abstract class SearchMovieTvBase : SearchBase
    {
        [JsonProperty("backdrop_path")] public string BackdropPath { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
    }

    public class SearchMovie : SearchMovieTvBase
    {
        [JsonProperty("original_title")] public string OriginalTitle { get; set; }
        [JsonProperty("release_date")] public DateTime? ReleaseDate { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
    }

    public class SearchTv : SearchMovieTvBase
    {
        [JsonProperty("first_air_date")] public DateTime? FirstAirDate { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }

    public class SearchPerson : SearchBase
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("profile_path")] public string ProfilePath { get; set; }
    }

    public class SearchTvSeason
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("season_number")] public int SeasonNumber { get; set; }
    }

    public class TvSeasonEpisode
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("air_date")] public DateTime? AirDate { get; set; }
        [JsonProperty("episode_number")] public int EpisodeNumber { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("season_number")] public int SeasonNumber { get; set; }
        [JsonProperty("still_path")] public string StillPath { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
        [JsonProperty("guest_stars")] public List<TMDbLib.Objects.TvShows.Cast> GuestStars { get; set; }
    }
}
