/*
 * Holds extension helpers: an in-place Fisher–Yates shuffle, awaiting a Lazy<Task>, messenger
 * registration that runs handlers on the main thread, and a family of ToMediaList conversions. The
 * conversions turn TMDbLib search, cast, provider, season and episode objects into
 * WatchableVisualMedia display items. Every conversion builds image URLs through
 * Globals.GetImagePrefix and GetImageSource, so the ImageQuality in effect when the items are
 * created decides image size. GetMoviesByUrl fetches raw JSON for one page filtered by
 * Globals.Lang.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Messaging;
using Movieverse.Models;
using TMDbLib.Objects.General;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.Search;
using TMDbLib.Objects.TvShows;

namespace Movieverse;

public static class Extensions
{
    /// <summary>
    /// One Random instance is shared by every Shuffle call.
    /// </summary>
    private static readonly Random rng = new();

    /// <summary>
    /// Copies the source into a new list, enumerating it once, and shuffles from the end. For 3
    /// items: n becomes 2 and items[2] swaps with a random index 0..2, then n becomes 1 and
    /// items[1] swaps with index 0..1. Empty and single-item inputs come back unchanged.
    /// </summary>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
    {
        var items = source.ToList();
        try
        {
            var n = items.Count;
            while (n > 1)
            {
                n--;
                var k = rng.Next(n + 1);
                (items[k], items[n]) = (items[n], items[k]);
            }

            return items;
        }
        catch (Exception)
        {
            // On an exception the list is returned as far as it was shuffled.
            Console.WriteLine("Error in Shuffle!");
        }

        return items;
    }

    /// <summary>
    /// Lets code write "await lazy". The task starts on the first Value access, and later awaits
    /// share that same task.
    /// </summary>
    public static TaskAwaiter<T?> GetAwaiter<T>(this Lazy<Task<T?>> asyncTask) => asyncTask.Value.GetAwaiter();

    /// <summary>
    /// Checks and registers on WeakReferenceMessenger.Default. A recipient already registered for T
    /// is skipped, which avoids the toolkit's duplicate-registration exception. The handler is
    /// queued onto the main thread, so the sender continues before it runs.
    /// </summary>
    public static void SafeRegister<T>(this WeakReferenceMessenger messenger, object recipient,
        MessageHandler<object, T> handler) where T : class
    {
        if (WeakReferenceMessenger.Default.IsRegistered<T>(recipient))
            return;

        WeakReferenceMessenger.Default.Register<object, T>(recipient, (o, m) =>
        {
            MainThread.BeginInvokeOnMainThread(() => { handler?.Invoke(o, m); });
        });
    }


    /// <summary>
    /// The SearchContainer overloads pass only Results to the list overloads, so paging data is
    /// dropped.
    /// </summary>
    public static List<WatchableVisualMedia> ToMediaList(this SearchContainer<SearchMovie> container,
        bool showDescription = false)
    {
        return ToMediaList(container.Results, showDescription);
    }

    public static List<WatchableVisualMedia> ToMediaList(this SearchContainer<SearchPerson> container)
    {
        return ToMediaList(container.Results);
    }

    public static List<WatchableVisualMedia> ToMediaList(this SearchContainer<SearchTv> container,
        bool showDescription = false)
    {
        return ToMediaList(container.Results, showDescription);
    }

    /// <summary>
    /// Name falls back to OriginalTitle. A VoteAverage of 0 gives an empty rating, and 6.84 gives
    /// "6.8". With showDescription, ExtraInfo is the release date formatted in the current culture,
    /// such as "05-Mar-2021".
    /// </summary>
    public static List<WatchableVisualMedia> ToMediaList(this IEnumerable<SearchMovie> container,
        bool showDescription = false)
    {
        return container.Select(x => new WatchableVisualMedia
        {
            Id = x.Id,
            MediaType = MediaType.Movie,
            Name = x.Title ?? x.OriginalTitle,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), x.PosterPath),
            Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), x.BackdropPath),
            TmdbRating = x.VoteAverage != 0 ? x.VoteAverage.ToString("0.0") : "",
            ExtraInfo = showDescription ? (x.ReleaseDate.HasValue ? x.ReleaseDate.Value.ToString("dd-MMM-yyyy") : "") : ""
        }).ToList();
    }

    public static List<WatchableVisualMedia> ToMediaList(this IEnumerable<SearchPerson> input)
    {
        return input.Select(x => new WatchableVisualMedia
        {
            Id = x.Id,
            MediaType = MediaType.People,
            Name = x.Name,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Profile), x.ProfilePath),
            TmdbRating = ""
        }).ToList();
    }

    /// <summary>
    /// Name and SeriesName both hold the show name.
    /// </summary>
    public static List<WatchableVisualMedia> ToMediaList(this IEnumerable<SearchTv> input, bool showDescription = false)
    {
        return input.Select(x => new WatchableVisualMedia
        {
            Id = x.Id,
            MediaType = MediaType.Tv,
            Name = x.Name,
            SeriesName = x.Name,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), x.PosterPath),
            Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), x.BackdropPath),
            TmdbRating = x.VoteAverage != 0 ? x.VoteAverage.ToString("0.0") : "",
            ExtraInfo = showDescription ? (x.FirstAirDate.HasValue ? x.FirstAirDate.Value.ToString("dd-MMM-yyyy") : "") : ""
        }).ToList();
    }


    /// <summary>
    /// No ToList is called, so image URLs are built at each enumeration, using ImageQuality as it
    /// is at that moment.
    /// </summary>
    public static IEnumerable<WatchableVisualMedia> ToMediaList(this List<ImageData> result)
    {
        return result.Select(x => new WatchableVisualMedia
        {
            MediaType = MediaType.People,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Profile), x.FilePath)
        });
    }

    /// <summary>
    /// Mutates the passed object, replacing null lists with empty ones. Items come out in the order
    /// flat rate, free, buy, rent, ads. A provider listed in several groups appears once per group,
    /// and logos use the profile prefix.
    /// </summary>
    public static List<WatchableVisualMedia> ToMediaList(this WatchProviders watchProviders)
    {
        watchProviders.FlatRate ??= new List<WatchProviderItem>();
        watchProviders.Ads ??= new List<WatchProviderItem>();
        watchProviders.Buy ??= new List<WatchProviderItem>();
        watchProviders.Rent ??= new List<WatchProviderItem>();
        watchProviders.Free ??= new List<WatchProviderItem>();

        return watchProviders.FlatRate.Concat(watchProviders.Free).Concat(watchProviders.Buy)
            .Concat(watchProviders.Rent).Concat(watchProviders.Ads).Select(x => new WatchableVisualMedia
            {
                Name = x.ProviderName,
                Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Profile), x.LogoPath)
            }).ToList();
    }

    public static List<WatchableVisualMedia> ToMediaList(this List<TMDbLib.Objects.Movies.Cast> media)
    {
        return media.Select(x => new WatchableVisualMedia
        {
            Id = x.Id,
            MediaType = MediaType.People,
            Name = x.Name,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Profile), x.ProfilePath),
            ExtraInfo = x.Character
        }).ToList();
    }

    public static IEnumerable<WatchableVisualMedia> ToMediaList(this List<TMDbLib.Objects.TvShows.Cast> media)
    {
        return media.Select(x => new WatchableVisualMedia
        {
            Id = x.Id,
            MediaType = MediaType.People,
            Name = x.Name,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Profile), x.ProfilePath),
            ExtraInfo = x.Character
        }).ToList();
    }

    /// <summary>
    /// Name becomes "Episode 3" for episode 3, and ExtraInfo holds the episode title.
    /// </summary>
    public static IEnumerable<WatchableVisualMedia> ToMediaList(this List<TvSeasonEpisode> media, int seriesId,
        string seriesName, TvSeason season = null)
    {
        return media.Select(x => new WatchableVisualMedia
        {
            Id = x.Id,
            MediaType = MediaType.Episode,
            Name = $"Episode {x.EpisodeNumber}",
            EpisodeNumber = x.EpisodeNumber,
            SeasonNumber = x.SeasonNumber,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), x.StillPath),
            SeriesId = seriesId,
            SeriesName = seriesName,
            ExtraInfo = x.Name
        }).ToList();
    }

    /// <summary>
    /// The still image serves as both Image and Backdrop. Unlike the list overload, no series or
    /// season fields are set.
    /// </summary>
    public static WatchableVisualMedia ToMedia(this TvSeasonEpisode episode)
    {
        return new WatchableVisualMedia
        {
            Id = episode.Id,
            MediaType = MediaType.Episode,
            Name = $"Episode {episode.EpisodeNumber}",
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), episode.StillPath),
            Backdrop = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Backdrop), episode.StillPath),
            ExtraInfo = episode.Name
        };
    }

    /// <summary>
    /// Id is the series id, not a season id, so a season is told apart only by SeasonNumber.
    /// </summary>
    public static IEnumerable<WatchableVisualMedia> ToMediaList(this List<SearchTvSeason> media, int tvId,
        string seriesBackdrop)
    {
        return media.Select(x => new WatchableVisualMedia
        {
            Id = tvId,
            Name = x.Name,
            MediaType = MediaType.Season,
            Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), x.PosterPath),
            SeasonNumber = x.SeasonNumber,
            Backdrop = seriesBackdrop
        }).ToList();
    }

    /// <summary>
    /// The url must already contain a query string, because parameters are appended with "&amp;".
    /// For example, "?sort_by=x" becomes "?sort_by=x&amp;page=2&amp;with_original_language=hi".
    /// HTTP failures from GetStringAsync propagate to the caller.
    /// </summary>
    public static async Task<SearchContainer<SearchMovie>> GetMoviesByUrl(this TMDbLib.Client.TMDbClient tmdbClient,
        HttpClient client, string url, int page)
    {
        url += $"&page={page}&with_original_language={Globals.Lang}";
        var json = await client.GetStringAsync(url);
        var movies = Newtonsoft.Json.JsonConvert.DeserializeObject<SearchContainer<SearchMovie>>(json);

        return movies;
    }
}
