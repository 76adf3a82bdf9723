/*
 * Keeps the user's watchlists, watch histories, search history and favourite people in static
 * in-memory collections, each persisted as a JSON string in LocalCache under its own key.
 * Constructing an instance loads every collection from the cache and replaces the shared static
 * state. Each mutation changes the in-memory collection first, then writes the whole collection
 * back to the cache, and most mutations also send a Sentry message. Reads and membership checks
 * use memory only. A stored timestamp limits ads to one every three hours.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Movieverse.Caching;
using Movieverse.Models;
using Sentry;


namespace Movieverse.Services;

public class StorageService
{
    /// <summary>
    /// Properties holding their type's default value (null, 0, false) are left out of the written
    /// JSON. On read, those properties simply stay at their defaults.
    /// </summary>
    private static readonly JsonSerializerOptions options = new()
        { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault };

    /// <summary>
    /// These fields are static, so all instances share them, and every constructor call overwrites
    /// them from the cache. The initial empty lists matter only to the static methods when they run
    /// before any instance exists.
    /// </summary>
    private static List<WatchableVisualMedia> _movieWatchList = [];
    private static List<WatchableVisualMedia> _tvShowWatchList = [];
    private static List<WatchableVisualMedia> _seasonWatchList = [];
    private static List<WatchableVisualMedia> _episodeWatchList = [];

    private static List<WatchableVisualMedia> _movieHistory = [];
    private static List<WatchableVisualMedia> _tvShowHistory = [];
    private static List<WatchableVisualMedia> _seasonHistory = [];
    private static List<WatchableVisualMedia> _episodeHistory = [];

    /// <summary>
    /// A stack, so the newest search is on top and comes first when enumerated or serialized.
    /// GetSearchHistoryInternal depends on that top-first order when it rebuilds the stack.
    /// </summary>
    private static Stack<WatchableVisualMedia> _searchHistoryList = [];
    /// <summary>
    /// People are stored as WatchableVisualMedia and matched only by Id.
    /// </summary>
    private static List<WatchableVisualMedia> _favPeople = [];

    /// <summary>
    /// Each key here must match, character for character, the key its writer uses. The movie
    /// watchlist key "movieWatchlist" is cased differently from the other watchlist keys and is
    /// used the same way in AddToWatchList and RemoveFromWatchList.
    /// </summary>
    public StorageService()
    {
        _movieWatchList = Get<WatchableVisualMedia>(key: "movieWatchlist");
        _tvShowWatchList = Get<WatchableVisualMedia>(key: "tvShowWatchList");
        _seasonWatchList = Get<WatchableVisualMedia>(key: "seasonWatchList");
        _episodeWatchList = Get<WatchableVisualMedia>(key: "episodeWatchList");

        _movieHistory = Get<WatchableVisualMedia>(key: "movieHistory");
        _tvShowHistory = Get<WatchableVisualMedia>(key: "tvShowHistory");
        _seasonHistory = Get<WatchableVisualMedia>(key: "seasonHistory");
        _episodeHistory = Get<WatchableVisualMedia>(key: "episodeHistory");

        _searchHistoryList = GetSearchHistoryInternal();

        _favPeople = Get<WatchableVisualMedia>(key: "favPersonList");
    }

    private static string Serialize<T>(T obj) => JsonSerializer.Serialize(value: obj, options: options);

    private static T Deserialize<T>(string value) => JsonSerializer.Deserialize<T>(json: value, options: options);

    /// <summary>
    /// A missing or blank cache value yields an empty list. Any exception from deserializing
    /// malformed JSON is swallowed, leaving the empty list created first, so a corrupt entry loads
    /// as empty rather than failing construction.
    /// </summary>
    private List<T> Get<T>(string key)
    {
        var result = new List<T>();
        var value = LocalCache.Instance.Get(key: key);
        if (string.IsNullOrWhiteSpace(value: value))
            return result;

        try
        {
            result = Deserialize<List<T>>(value: value);
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// The time is written with the invariant culture so that ShouldShowAd can parse it with the
    /// same culture whatever the device locale is.
    /// </summary>
    public void SetLastAdShownTime()
    {
        var time = DateTime.Now;
        LocalCache.Instance.Set(key: "lastAdShownTime", value: time.ToString(provider: CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Returns true when no time is stored or the stored text does not parse. Otherwise it returns
    /// true only when strictly more than three hours have passed. For example, after an ad at
    /// 10:00, a call at 12:59 gives 2h59m and returns false, 13:00 gives exactly 3h and returns
    /// false, and 13:01 returns true.
    /// </summary>
    public bool ShouldShowAd()
    {
        if (!DateTime.TryParse(s: LocalCache.Instance.Get(key: "lastAdShownTime"), provider: CultureInfo.InvariantCulture,
                result: out var lastSearch))
            return true;
        return DateTime.Now.Subtract(value: lastSearch) > TimeSpan.FromHours(value: 3);
    }

    /// <summary>
    /// The stack was saved top-first, but the Stack constructor pushes items in order, so the last
    /// item would end on top. Reversing puts the newest back on top. For example, pushes A, B, C
    /// are saved as [C,B,A], reversed to [A,B,C], and pushed so that C is on top again.
    /// </summary>
    private Stack<WatchableVisualMedia> GetSearchHistoryInternal()
    {
        var result = new Stack<WatchableVisualMedia>();
        var value = LocalCache.Instance.Get(key: "searchHistory");
        if (string.IsNullOrWhiteSpace(value: value))
            return result;

        try
        {
            result = new Stack<WatchableVisualMedia>(Enumerable.Reverse(Deserialize<List<WatchableVisualMedia>>(value: value)));
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Matches by Id rather than by object equality, so a different instance with the same Id
    /// counts as a favourite.
    /// </summary>
    public bool IsFavorite(int personId)
    {
        return _favPeople.Any(predicate: x => x.Id == personId);
    }

    /// <summary>
    /// Static, because it reads only the shared stack. It therefore works without an instance,
    /// reflecting whatever has been loaded or pushed so far.
    /// </summary>
    public static bool SearchHistoryExists()
    {
        return _searchHistoryList.Any();
    }

    /// <summary>
    /// The movieId argument is compared against Id for every media type, not just movies. Any media
    /// type other than the four listed returns false.
    /// </summary>
    public bool IsWatchlist(int movieId, MediaType mediaType)
    {
        return mediaType switch
        {
            MediaType.Movie => _movieWatchList.Any(predicate: x => x.Id == movieId),
            MediaType.Tv => _tvShowWatchList.Any(predicate: x => x.Id == movieId),
            MediaType.Season => _seasonWatchList.Any(predicate: x => x.Id == movieId),
            MediaType.Episode => _episodeWatchList.Any(predicate: x => x.Id == movieId),
            _ => false
        };
    }

    public bool IsHistory(int movieId, MediaType mediaType)
    {
        return mediaType switch
        {
            MediaType.Movie => _movieHistory.Any(predicate: x => x.Id == movieId),
            MediaType.Tv => _tvShowHistory.Any(predicate: x => x.Id == movieId),
            MediaType.Season => _seasonHistory.Any(predicate: x => x.Id == movieId),
            MediaType.Episode => _episodeHistory.Any(predicate: x => x.Id == movieId),
            _ => false
        };
    }

    /// <summary>
    /// Skips people already present by Id, so the list holds at most one entry per Id. The whole
    /// list is reserialized and stored on every add. Unlike removal, no Sentry message is sent
    /// here.
    /// </summary>
    public void AddToFavorites(WatchableVisualMedia person)
    {
        if (IsFavorite(personId: person.Id)) return;
        _favPeople.Add(item: person);
        var json = Serialize(obj: _favPeople);
        LocalCache.Instance.Set(key: "favPersonList", value: json);
    }

    /// <summary>
    /// The guard means nothing is written when the person is absent. RemoveAll then drops every
    /// entry sharing that Id.
    /// </summary>
    public void RemoveFromFavorites(WatchableVisualMedia person)
    {
        if (!IsFavorite(personId: person.Id)) return;
        _favPeople.RemoveAll(match: x => x.Id == person.Id);
        var json = Serialize(obj: _favPeople);
        LocalCache.Instance.Set(key: "favPersonList", value: json);
        SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"RemoveFromFavorites: {person.Id} {person.Name}"); });
    }

    /// <summary>
    /// Picks the list and cache key from media.MediaType. Other media types fall through and
    /// nothing is stored. The duplicate check uses Contains, which means
    /// WatchableVisualMedia.Equals, while IsWatchlist and removal match by Id. On a duplicate the
    /// method returns before anything is written or logged.
    /// </summary>
    public void AddToWatchList(WatchableVisualMedia media)
    {
        switch (media.MediaType)
        {
            case MediaType.Movie:
                if (_movieWatchList.Contains(item: media)) return;
                _movieWatchList.Add(item: media);
                var movieWatchListJson = Serialize(obj: _movieWatchList);
                LocalCache.Instance.Set(key: "movieWatchlist", value: movieWatchListJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToWatchList: {media.Id} {media.Name}"); });
                break;

            case MediaType.Tv:
                if (_tvShowWatchList.Contains(item: media)) return;
                _tvShowWatchList.Add(item: media);
                var tvShowWatchListJson = Serialize(obj: _tvShowWatchList);
                LocalCache.Instance.Set(key: "tvShowWatchList", value: tvShowWatchListJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToWatchList: {media.Id} {media.Name}"); });
                break;

            case MediaType.Season:
                if (_seasonWatchList.Contains(item: media)) return;
                _seasonWatchList.Add(item: media);

                var seasonWatchListJson = Serialize(obj: _seasonWatchList);
                LocalCache.Instance.Set(key: "seasonWatchList", value: seasonWatchListJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToWatchList: {media.Id} {media.Name}"); });
                break;

            case MediaType.Episode:
                if (_episodeWatchList.Contains(item: media)) return;
                _episodeWatchList.Add(item: media);
                var episodeWatchListJson = Serialize(obj: _episodeWatchList);
                LocalCache.Instance.Set(key: "episodeWatchList", value: episodeWatchListJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToWatchList: {media.Id} {media.Name}"); });
                break;
        }
    }

    /// <summary>
    /// Mirrors AddToWatchList for the history lists and keys. The duplicate check again uses Equals
    /// via Contains, and media types other than the four cases are ignored.
    /// </summary>
    public void AddToHistory(WatchableVisualMedia media)
    {
        switch (media.MediaType)
        {
            case MediaType.Movie:
                if (_movieHistory.Contains(item: media)) return;
                _movieHistory.Add(item: media);

                var movieHistoryJson = Serialize(obj: _movieHistory);
                LocalCache.Instance.Set(key: "movieHistory", value: movieHistoryJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToHistory: {media.Id} {media.Name}"); });
                break;

            case MediaType.Tv:
                if (_tvShowHistory.Contains(item: media)) return;
                _tvShowHistory.Add(item: media);

                var tvHistoryJson = Serialize(obj: _tvShowHistory);
                LocalCache.Instance.Set(key: "tvShowHistory", value: tvHistoryJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToHistory: {media.Id} {media.Name}"); });
                break;

            case MediaType.Season:
                if (_seasonHistory.Contains(item: media)) return;
                _seasonHistory.Add(item: media);

                var seasonHistoryJson = Serialize(obj: _seasonHistory);
                LocalCache.Instance.Set(key: "seasonHistory", value: seasonHistoryJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToHistory: {media.Id} {media.Name}"); });
                break;

            case MediaType.Episode:
                if (_episodeHistory.Contains(item: media)) return;
                _episodeHistory.Add(item: media);
                var episodeHistoryJson = Serialize(obj: _episodeHistory);

                LocalCache.Instance.Set(key: "episodeHistory", value: episodeHistoryJson);
                SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToHistory: {media.Id} {media.Name}"); });
                break;
        }
    }

    /// <summary>
    /// Each case first confirms presence by Id through IsWatchlist, so an absent item causes no
    /// cache write or Sentry message. RemoveAll then removes every entry with that Id, and the
    /// remaining list is saved under the same key the constructor reads.
    /// </summary>
    public void RemoveFromWatchList(WatchableVisualMedia media)
    {
        switch (media.MediaType)
        {
            case MediaType.Movie:
                if (!IsWatchlist(movieId: media.Id, mediaType: media.MediaType)) return;
                _movieWatchList.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "movieWatchlist", value: Serialize(obj: _movieWatchList));

                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromWatchList: {media.Id} {media.Name}");
                });
                break;

            case MediaType.Tv:
                if (!IsWatchlist(movieId: media.Id, mediaType: media.MediaType)) return;
                _tvShowWatchList.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "tvShowWatchList", value: Serialize(obj: _tvShowWatchList));

                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromWatchList: {media.Id} {media.Name}");
                });
                break;

            case MediaType.Season:
                if (!IsWatchlist(movieId: media.Id, mediaType: media.MediaType)) return;
                _seasonWatchList.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "seasonWatchList", value: Serialize(obj: _seasonWatchList));

                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromWatchList: {media.Id} {media.Name}");
                });
                break;

            case MediaType.Episode:
                if (!IsWatchlist(movieId: media.Id, mediaType: media.MediaType)) return;
                _episodeWatchList.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "episodeWatchList", value: Serialize(obj: _episodeWatchList));

                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromWatchList: {media.Id} {media.Name}");
                });
                break;
        }
    }

    /// <summary>
    /// Same pattern as RemoveFromWatchList, using IsHistory for the presence check and the history
    /// keys for persistence.
    /// </summary>
    public void RemoveFromHistory(WatchableVisualMedia media)
    {
        switch (media.MediaType)
        {
            case MediaType.Movie:
                if (!IsHistory(movieId: media.Id, mediaType: media.MediaType)) return;
                _movieHistory.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "movieHistory", value: Serialize(obj: _movieHistory));
                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromHistory: {media.Id} {media.Name}");
                });
                break;

            case MediaType.Tv:
                if (!IsHistory(movieId: media.Id, mediaType: media.MediaType)) return;
                _tvShowHistory.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "tvShowHistory", value: Serialize(obj: _tvShowHistory));
                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromHistory: {media.Id} {media.Name}");
                });
                break;

            case MediaType.Season:
                if (!IsHistory(movieId: media.Id, mediaType: media.MediaType)) return;
                _seasonHistory.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "seasonHistory", value: Serialize(obj: _seasonHistory));
                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromHistory: {media.Id} {media.Name}");
                });
                break;

            case MediaType.Episode:
                if (!IsHistory(movieId: media.Id, mediaType: media.MediaType)) return;
                _episodeHistory.RemoveAll(match: x => x.Id == media.Id);
                LocalCache.Instance.Set(key: "episodeHistory", value: Serialize(obj: _episodeHistory));
                SentryHelper.Send(action: () =>
                {
                    SentrySdk.CaptureMessage(message: $"RemoveFromHistory: {media.Id} {media.Name}");
                });
                break;
        }
    }

    /// <summary>
    /// Push places the new item on top, and serializing the stack writes it top-first, newest
    /// first, which GetSearchHistoryInternal reverses on load. The duplicate check uses Equals via
    /// Contains, so an item already present keeps its old position instead of moving to the top.
    /// </summary>
    public static void AddToSearchHistory(WatchableVisualMedia media)
    {
        if (_searchHistoryList.Contains(item: media)) return;
        _searchHistoryList.Push(item: media);
        var movieWatchListJson = Serialize(obj: _searchHistoryList);
        LocalCache.Instance.Set(key: "searchHistory", value: movieWatchListJson);
        SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: $"AddToSearchHistory: {media.Id} {media.Name}"); });
    }

    /// <summary>
    /// Writes the serialized empty stack ("[]") rather than removing the key. On the next load this
    /// deserializes to an empty list, giving an empty history.
    /// </summary>
    public static void ClearSearchHistory()
    {
        _searchHistoryList.Clear();
        var movieWatchListJson = Serialize(obj: _searchHistoryList);
        LocalCache.Instance.Set(key: "searchHistory", value: movieWatchListJson);
        SentryHelper.Send(action: () => { SentrySdk.CaptureMessage(message: "ClearSearchHistory"); });
    }

    /// <summary>
    /// Returns the live static list itself, not a copy. Callers see later additions and removals,
    /// and enumerating while the list is changed throws. With no argument the movie watchlist is
    /// returned, and any type other than the four listed gets a fresh empty list.
    /// </summary>
    public IEnumerable<WatchableVisualMedia> GetWatchlist(MediaType mediaType = MediaType.Movie)
    {
        return mediaType switch
        {
            MediaType.Movie    => _movieWatchList,
            MediaType.Tv       => _tvShowWatchList,
            MediaType.Season   => _seasonWatchList,
            MediaType.Episode  => _episodeWatchList,
            _                  => new List<WatchableVisualMedia>(),
        };
    }

    /// <summary>
    /// Same lookup as GetWatchlist, applied to the history lists. It also returns the live list.
    /// </summary>
    public IEnumerable<WatchableVisualMedia> GetHistorylist(MediaType mediaType = MediaType.Movie)
    {
        return mediaType switch
        {
            MediaType.Movie    => _movieHistory,
            MediaType.Tv       => _tvShowHistory,
            MediaType.Season   => _seasonHistory,
            MediaType.Episode  => _episodeHistory,
            _                  => new List<WatchableVisualMedia>(),
        };
    }

    /// <summary>
    /// Enumerates the live stack from the top, so the most recently added search comes first.
    /// </summary>
    public IEnumerable<WatchableVisualMedia> GetSearchHistory()
    {
        return _searchHistoryList;
    }

    /// <summary>
    /// Returns the live favourites list, in the order the people were added.
    /// </summary>
    public IEnumerable<WatchableVisualMedia> GetFavoritePersonList() => _favPeople;
}
