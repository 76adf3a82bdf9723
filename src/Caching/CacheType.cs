/*
 * Names the kinds of cache by what they map: mostly an id of a movie, series or person to related
 * data, plus the home and series pages. ImageType separately names poster, backdrop and profile
 * images.
 */
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Sentry;


namespace Movieverse.Caching
{
    public enum CacheType
    {
        HomePage,
        SeriesPage,
        MovieIdToMovieDetails,
        MovieIdToMovieOverview,
        MovieIdToSimilarMovies,
        MovieIdToVideos,
        MovieIdToCast,
        MovieIdToMovieDetailPage,
        SeriesIdToSeriesDetails,
        SeriesIdToSimilarSeries,
        SeriesIdToVideos,
        SeriesIdToCast,
        SeriesIdToSeriesDetailPage,
        PersonIdToMovies,
        PersonIdToSeries,
        PersonIdToImages
    }
}

namespace Movieverse
{
    public enum ImageType
    {
        Poster,
        Backdrop,
        Profile
    }

}
