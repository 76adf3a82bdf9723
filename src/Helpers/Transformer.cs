/*
 * Turns TMDB video records into the app's media items, through one shared instance.
 */
using Movieverse.Models;

namespace Movieverse.Services;

public class Transformer
{
    public static Transformer Instance { get; } = new();

    // Video items: the YouTube key travels in IdString, the thumbnail is YouTube's medium-quality still.
    public List<WatchableVisualMedia> ToMediaList(List<TMDbLib.Objects.General.Video> videos, bool onlyTrailers = true)
    {
        // A null list gives an empty list. Videos without a key are dropped; with onlyTrailers, so
        // are untyped ones and those FilterTrailerTeasers rejects.
        return (videos ?? [])
            .Where(x => x?.Key != null && (!onlyTrailers || (x.Type != null && VideosWrapper.FilterTrailerTeasers(x))))
            .Select(x => new WatchableVisualMedia
            {
                MediaType = MediaType.Video,
                Name = x.Name,
                Image = $"https://i.ytimg.com/vi/{x.Key}/mqdefault.jpg",
                ExtraInfo = x.Type,
                IdString = x.Key
            }).ToList();
    }
}
