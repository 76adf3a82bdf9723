// Replacement for TMDbLib: TMDbLib.Objects.General and .Search, the list and search objects Movieverse reads.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMDbLib.Objects.Search;

namespace TMDbLib.Objects.General
{
    public class SearchContainer<T>
    {
        [JsonProperty("page")] public int Page { get; set; }
        [JsonProperty("results")] public List<T> Results { get; set; }
        [JsonProperty("total_pages")] public int TotalPages { get; set; }
        [JsonProperty("total_results")] public int TotalResults { get; set; }
    }

    public class ResultContainer<T>
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("results")] public List<T> Results { get; set; }
    }

    public class SingleResultContainer<T>
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("results")] public T Results { get; set; }
    }

    public class Genre
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }

    public class ImageData
    {
        [JsonProperty("aspect_ratio")] public double AspectRatio { get; set; }
        [JsonProperty("file_path")] public string FilePath { get; set; }
        [JsonProperty("height")] public int Height { get; set; }
        [JsonProperty("width")] public int Width { get; set; }
        [JsonProperty("iso_639_1")] public string Iso_639_1 { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
        [JsonProperty("vote_count")] public int VoteCount { get; set; }
    }

    public class Images
    {
        [JsonProperty("backdrops")] public List<ImageData> Backdrops { get; set; }
        [JsonProperty("posters")] public List<ImageData> Posters { get; set; }
        [JsonProperty("logos")] public List<ImageData> Logos { get; set; }
    }

    public class Video
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("iso_639_1")] public string Iso_639_1 { get; set; }
        [JsonProperty("iso_3166_1")] public string Iso_3166_1 { get; set; }
        [JsonProperty("key")] public string Key { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("site")] public string Site { get; set; }
        [JsonProperty("size")] public int Size { get; set; }
        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("official")] public bool Official { get; set; }
        [JsonProperty("published_at")] public DateTime? PublishedAt { get; set; }
    }

    public class WatchProviders
    {
        [JsonProperty("link")] public string Link { get; set; }
        [JsonProperty("flatrate")] public List<WatchProviderItem> FlatRate { get; set; }
        [JsonProperty("rent")] public List<WatchProviderItem> Rent { get; set; }
        [JsonProperty("buy")] public List<WatchProviderItem> Buy { get; set; }
        [JsonProperty("free")] public List<WatchProviderItem> Free { get; set; }
        [JsonProperty("ads")] public List<WatchProviderItem> Ads { get; set; }
    }

    public class WatchProviderItem
    {
        [JsonProperty("display_priority")] public int DisplayPriority { get; set; }
        [JsonProperty("logo_path")] public string LogoPath { get; set; }
        [JsonProperty("provider_id")] public int ProviderId { get; set; }
        [JsonProperty("provider_name")] public string ProviderName { get; set; }
    }

    public class ExternalIds
    {
        [JsonProperty("id")] public int Id { get; set; }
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
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("popularity")] public double Popularity { get; set; }
    }

    public abstract class SearchMovieTvBase : SearchBase
    {
        [JsonProperty("backdrop_path")] public string BackdropPath { get; set; }
        [JsonProperty("genre_ids")] public List<int> GenreIds { get; set; }
        [JsonProperty("original_language")] public string OriginalLanguage { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
        [JsonProperty("vote_count")] public int VoteCount { get; set; }
    }

    public class SearchMovie : SearchMovieTvBase
    {
        [JsonProperty("adult")] public bool Adult { get; set; }
        [JsonProperty("original_title")] public string OriginalTitle { get; set; }
        [JsonProperty("release_date")] public DateTime? ReleaseDate { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("video")] public bool Video { get; set; }
    }

    public class SearchTv : SearchMovieTvBase
    {
        [JsonProperty("first_air_date")] public DateTime? FirstAirDate { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("original_name")] public string OriginalName { get; set; }
        [JsonProperty("origin_country")] public List<string> OriginCountry { get; set; }
    }

    public class SearchPerson : SearchBase
    {
        [JsonProperty("adult")] public bool Adult { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("profile_path")] public string ProfilePath { get; set; }
        [JsonProperty("known_for_department")] public string KnownForDepartment { get; set; }
    }

    public class SearchTvSeason
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("air_date")] public DateTime? AirDate { get; set; }
        [JsonProperty("episode_count")] public int EpisodeCount { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("poster_path")] public string PosterPath { get; set; }
        [JsonProperty("season_number")] public int SeasonNumber { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
    }

    public class TvSeasonEpisode
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("air_date")] public DateTime? AirDate { get; set; }
        [JsonProperty("episode_number")] public int EpisodeNumber { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("overview")] public string Overview { get; set; }
        [JsonProperty("runtime")] public int? Runtime { get; set; }
        [JsonProperty("season_number")] public int SeasonNumber { get; set; }
        [JsonProperty("show_id")] public int ShowId { get; set; }
        [JsonProperty("still_path")] public string StillPath { get; set; }
        [JsonProperty("vote_average")] public double VoteAverage { get; set; }
        [JsonProperty("vote_count")] public int VoteCount { get; set; }
        [JsonProperty("guest_stars")] public List<TMDbLib.Objects.TvShows.Cast> GuestStars { get; set; }
    }
}
