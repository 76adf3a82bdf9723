/*
 * Gives the app one process-wide set of typed caches. Each cache sits in a static Lazy field and
 * is built the first time its static property is read, so a cache nobody reads is never
 * constructed. Each Cache is created with either a CacheType value or a plain string name. Its
 * type argument fixes what the entries hold: media sequences, rating strings, or TMDbLib movie,
 * season, show and person objects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Movieverse.Models;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.People;
using TMDbLib.Objects.TvShows;

namespace Movieverse.Caching
{
    /// <summary>
    /// Holds all the caches in the application
    /// </summary>
    public class CacheRepo
    {
        #region Default cache

        /// <summary>
        /// Lazy built from just a factory uses thread-safe execution-and-publication mode. If
        /// several threads read SimilarMovies at once, the factory still runs one time and every
        /// caller gets the same Cache instance.
        /// </summary>
        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> similarMovies = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.MovieIdToSimilarMovies);
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> similarSeries = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.SeriesIdToSimilarSeries);
        });

        /// <summary>
        /// This field is named all but is exposed as Default, and its cache gets the string
        /// "Default" rather than a CacheType value. Its entries are List values, unlike the
        /// IEnumerable entries of the neighbouring caches.
        /// </summary>
        static readonly Lazy<Cache<List<WatchableVisualMedia>>> all = new(() =>
        {
            return new Cache<List<WatchableVisualMedia>>("Default");
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> movieVideos = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.MovieIdToVideos);
        });

        /// <summary>
        /// The value type is string?, so a null rating can be stored as an entry.
        /// </summary>
        static readonly Lazy<Cache<string?>> mediaImdbRating = new(() =>
        {
            return new Cache<string?>("MediaImdbRating");
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> seriesVideos = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.SeriesIdToVideos);
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> movieCast = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.MovieIdToCast);
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> seriesCast = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.SeriesIdToCast);
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> castMovies = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.PersonIdToMovies);
        });

        static readonly Lazy<Cache<IEnumerable<WatchableVisualMedia>>> castImages = new(() =>
        {
            return new Cache<IEnumerable<WatchableVisualMedia>>(CacheType.PersonIdToImages);
        });

        /// <summary>
        /// Each entry is a sequence of media sequences, so one entry holds several lists at once.
        /// </summary>
        static readonly Lazy<Cache<IEnumerable<IEnumerable<WatchableVisualMedia>>>> homePage = new(() =>
        {
            return new Cache<IEnumerable<IEnumerable<WatchableVisualMedia>>>(CacheType.HomePage);
        });

        static readonly Lazy<Cache<IEnumerable<IEnumerable<WatchableVisualMedia>>>> seriesPage = new(() =>
        {
            return new Cache<IEnumerable<IEnumerable<WatchableVisualMedia>>>(CacheType.SeriesPage);
        });

        #endregion

        #region Landing page

        /// <summary>
        /// Caches in this region are named by free-form strings instead of CacheType values, so
        /// renaming one of these strings leaves the enum untouched.
        /// </summary>
        static readonly Lazy<Cache<MovieDetailPageMedia>> movieDetailsData = new(() =>
        {
            return new Cache<MovieDetailPageMedia>("MovieDetailsData");
        });

        static readonly Lazy<Cache<Movie>> movieSummaryData = new(() =>
        {
            return new Cache<Movie>("MovieSummaryData");
        });

        /// <summary>
        /// TvSeason and TvShow are TMDbLib types, so this cache and the next one store the
        /// library's objects directly rather than app models.
        /// </summary>
        static readonly Lazy<Cache<TvSeason>> seasonSummaryData = new(() =>
        {
            return new Cache<TvSeason>("SeasonSummaryData");
        });

        static readonly Lazy<Cache<TvShow>> tvShowSummaryData = new(() =>
        {
            return new Cache<TvShow>("TvShowSummaryData");
        });

        static readonly Lazy<Cache<SeriesDetailPageMedia>> seriesSummaryData = new(() =>
        {
            return new Cache<SeriesDetailPageMedia>("SeriesSummaryData");
        });

        static readonly Lazy<Cache<SeriesDetailPageMedia>> seriesDetailsData = new(() =>
        {
            return new Cache<SeriesDetailPageMedia>("SeriesDetailData");
        });

        static readonly Lazy<Cache<Person>> personDetailsData = new(() =>
        {
            return new Cache<Person>("PersonDetailsData");
        });


        #endregion


        /// <summary>
        /// Each property reads .Value, which creates the backing cache on first access and returns
        /// that same instance on every later read.
        /// </summary>
        public static Cache<IEnumerable<WatchableVisualMedia>> SimilarMovies => similarMovies.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> SimilarSeries => similarSeries.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> MovieCast => movieCast.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> SeriesCast => seriesCast.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> CastMovies => castMovies.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> CastImages => castImages.Value;
        public static Cache<List<WatchableVisualMedia>> Default => all.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> MovieVideos => movieVideos.Value;
        public static Cache<string?> MediaImdbRating => mediaImdbRating.Value;
        public static Cache<IEnumerable<WatchableVisualMedia>> SeriesVideos => seriesVideos.Value;
        /// <summary>
        /// Property names differ from their fields, for example MovieSummary reads movieSummaryData
        /// and TvSeasonSummary reads seasonSummaryData, so trace a cache back by its field when
        /// finding where it is built.
        /// </summary>
        public static Cache<Movie> MovieSummary => movieSummaryData.Value;
        public static Cache<TvSeason> TvSeasonSummary => seasonSummaryData.Value;
        public static Cache<TvShow> TvShowSummary => tvShowSummaryData.Value;
        /// <summary>
        /// SeriesSummary is backed by the cache named "SeriesSummaryData", a separate instance from
        /// the one named "SeriesDetailData", though both hold SeriesDetailPageMedia.
        /// </summary>
        public static Cache<SeriesDetailPageMedia> SeriesSummary => seriesSummaryData.Value;
        public static Cache<Person> PersonDetails => personDetailsData.Value;
    }
}
