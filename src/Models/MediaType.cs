/*
 * Lists the kinds of media item the app's models distinguish.
 */
using Newtonsoft.Json;
using TMDbLib.Objects.TvShows;

namespace Movieverse.Models
{
    public enum MediaType
    {
        Movie,
        People,
        Tv,
        Video,
        Season,
        Episode,
        Genre
    }
}
