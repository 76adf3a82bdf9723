// Replacement for OMDbApiNet: OmdbClient.GetItemById as a real GET ?apikey=..&i=.. at OMDB_API_URL.
using Newtonsoft.Json;
using OMDbApiNet.Model;

namespace OMDbApiNet
{
    public class OmdbClient
    {
        private readonly HttpClient _http;
        private readonly string _apiKey;
        private readonly bool _throwExceptions;

        public OmdbClient(string apiKey, bool throwExceptions)
        {
            _apiKey = apiKey;
            _throwExceptions = throwExceptions;
            var baseUrl = Environment.GetEnvironmentVariable("OMDB_API_URL");
            if (string.IsNullOrWhiteSpace(baseUrl))
                baseUrl = "https://www.omdbapi.com/";
            _http = new HttpClient { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/") };
        }

        // With throwExceptions false: null on an HTTP failure or when OMDb answers Response "False".
        public Item GetItemById(string id)
        {
            try
            {
                var url = $"?apikey={Uri.EscapeDataString(_apiKey ?? "")}&i={Uri.EscapeDataString(id ?? "")}";
                using var response = _http.Send(new HttpRequestMessage(HttpMethod.Get, url));
                using var reader = new StreamReader(response.Content.ReadAsStream());
                var item = JsonConvert.DeserializeObject<Item>(reader.ReadToEnd());
                if (item != null && item.Response == "False")
                    throw new HttpRequestException(item.Error ?? "OMDb: no such item.");
                response.EnsureSuccessStatusCode();
                return item;
            }
            catch (Exception) when (!_throwExceptions)
            {
                return null;
            }
        }
    }
}

namespace OMDbApiNet.Model
{
    /// <summary>
    /// Item here maps only imdbRating, Response and Error, unlike the OMDbApiNet model, which also
    /// carries the title, year and the other OMDb fields.
    /// </summary>
    public class Item
    {
        [JsonProperty("imdbRating")] public string ImdbRating { get; set; }
        [JsonProperty("Response")] public string Response { get; set; }
        [JsonProperty("Error")] public string Error { get; set; }
    }
}
